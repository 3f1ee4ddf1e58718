/*
 * Turns swipes on a cell into moves to adjacent cells. Awake builds one direction angle and one
 * event per neighbour, and a swipe toward a neighbour moves this cell's item there when that
 * neighbour is empty. Push updates both cells' links, reports the push, then slides the item.
 */
using System.ComponentModel.Design;
using DG.Tweening;
using UnityEngine;

public class Cell012 : SwipeTargetsListener
{
    [Header("Cell")]
    public int requiredItemId;
    public Cell012[] nearCells;
    public Item012 item;
    
    public CallbackAction onPushed;
    public AudioClip swipeSound;

    private void Awake()
    {
        int nearCellsCount = nearCells.Length;
        angles = new float[nearCellsCount];
        events = new UnityEngine.Events.UnityEvent[nearCellsCount];
        for (int i = 0; i < nearCellsCount; i++)
        {
            angles[i] = ExtensionMethods.Get360AngleFromRelative(pos, nearCells[i].pos);
            int j = i;
            events[i] = new UnityEngine.Events.UnityEvent();
            events[i].AddListener(() =>
            {
                // Moves only from an occupied cell into an empty neighbour; in any other case the
                // swipe does nothing.
                if (item && !nearCells[j].item)
                {
                    nearCells[j].Push(item);
                    SFXManager.Inst.PlayCustomSound(swipeSound);
                }
            });
        }

        angleRange = 45f;
        // Only the first two angles are adjusted, so at least two neighbours are needed. They are
        // spread to 90 degrees apart around their midpoint: 0 and 60 give delta 60 and deltaRange
        // 15, negated to -15, so the angles become 345 and 75.
        var delta = Mathf.DeltaAngle(angles[0], angles[1]);
        var deltaRange = angleRange - delta / 2;
        if (Mathf.DeltaAngle(Mathf.Repeat(angles[0] + delta,360f), angles[1]) < 1f)
        {
            deltaRange = -deltaRange;
        }

        angles[0] = Mathf.Repeat(angles[0] + deltaRange,360f);
        angles[1] = Mathf.Repeat(angles[1] - deltaRange,360f);
    }

    public void Push(Item012 targetItem)
    {
        // Clears the old cell before relinking, so an item belongs to one cell at a time; onPushed
        // runs before the slide, so the check sees the new layout at once.
        targetItem.cell.item = null;
        targetItem.cell = this;
        item = targetItem;
        onPushed();
        targetItem.transform.SetAsLastSibling();
        targetItem.adapter.touchable.DisableTouch();
        targetItem.transform
            .DOLocalMove(targetItem.cell.transform.localPosition,0.5f)
            .SetEase(Ease.OutSine)
            .OnComplete(() => targetItem.adapter.touchable.EnableTouch());
    }
}
