/*
 * Makes a drop slot that accepts one dragged Item024, moves it into place, and records it in item.
 * The slot and the item share a revert callback, which keeps item in step when the piece leaves.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Cell024 : Element, IDropHandler
{
    public Item024 requiredItem;
    public Item024 item;

    public CallbackAction onPushed;

    public void OnDrop(PointerEventData eventData)
    {
        // An occupied slot ignores drops, so the item's own end-drag handling sends it back.
        if (item)
            return;
        if (eventData.pointerDrag != null)
        {
            Item024 draggedItem = eventData.pointerDrag.GetComponent<Item024>();

            if(draggedItem)
            {
                // Calling OnRevert first clears the slot the piece came from, through the callback
                // that slot registered.
                draggedItem.OnRevert();
                Push(draggedItem, true);
                onPushed();
            }
        }
    }

    public void Push(Item024 targetItem, bool fast)
    {
        item = targetItem;
        // Any later revert of this piece empties this slot.
        targetItem.OnRevertAction = OnItemReverted;
        targetItem.transform.SetAsLastSibling();
        targetItem.DisableTouch();
        targetItem.transform.DOLocalMove(pos, fast ? 0.1f : 0.5f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            targetItem.EnableTouch();
        });
        SFXManager.Inst.PlayGameSimpleHit();
    }

    public void OnItemReverted()
    {
        item = null;
    }
}
