/*
 * Makes a grid slot in a swipe puzzle. Awake makes one swipe event per neighbour, aimed along the
 * angle from this slot to that neighbour, with a 30-degree range. A swipe moves this slot's
 * Item025 into the target neighbour if that neighbour is empty, then notifies Puzzle025 through
 * onPushed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Cell025 : SwipeTargetsListener,IPointerDownHandler
{
    public Cell025[] nearCells;

    public Item025 requiredItem;
    public Item025 item;

    public AudioClip moveSound;

    public CallbackAction onPushed;

    void Awake()
    {
        int count = nearCells.Length;
        angleRange = 30;
        angles = new float[count];
        events = new UnityEvent[count];
        for (int i = 0; i < count; i++)
        {
            angles[i] = ExtensionMethods.Get360AngleFromRelative(pos, nearCells[i].pos);
            // A copy is needed because the C# for-loop variable is shared. Without it, every
            // listener would see the final value of i.
            int listenerIndex = i;
            events[i] = new UnityEvent();
            events[i].AddListener(() =>
            {
                Cell025 nearCell = nearCells[listenerIndex];
                // Moves go only from a filled cell into an empty neighbour. Any other swipe does
                // nothing.
                if (item && !nearCell.item)
                {
                    nearCell.Push(item);
                    item = null;
                    onPushed();
                }
            });
        }
        if(item)
        {
            // Places the starting piece's position on the slot it was assigned to.
            item.pos = pos;
        }
    }

    public void Push(Item025 targetItem)
    {
        item = targetItem;
        targetItem.transform.SetAsLastSibling();
        // The receiving slot ignores touch until the 0.3 s move finishes.
        DisableTouch();
        targetItem.transform.DOLocalMove(pos, 0.3f).SetEase(Ease.OutSine)
            .OnComplete(() =>
            {
                EnableTouch();
            }
        );
        SFXManager.Inst.PlayCustomSound(moveSound);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SFXManager.Inst.PlayGameSimpleHit();
    }
}
