/*
 * Holds one item per cell and moves items between cells: dropping an item on a cell swaps it with
 * that cell's current item, animates both into place and then reports the push through onPushed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Cell010 : Element
{
    public Item010 requiredItem;
    public Item010 item;
    public CallbackAction onPushed;

    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            var dragObject = eventData.pointerDrag.GetComponent<Item010>();
            if (dragObject)
            {
                // Sends this cell's current item back to the dragged item's old cell first, so the
                // two items trade places.
                dragObject.cell.Push(item, false);

                Push(dragObject, true);
                onPushed();
            }
        }
    }

    public void Push(Item010 targetItem, bool fast)
    {
        targetItem.cell = this;
        item = targetItem;
        targetItem.transform.SetAsLastSibling();
        targetItem.adapter.touchable.DisableTouch();
        // Touch stays off while the item slides, 0.1 s when fast and 0.5 s otherwise, and comes
        // back when the tween completes.
        targetItem.transform
            .DOLocalMove(targetItem.cell.transform.localPosition,fast ? 0.1f : 0.5f)
            .SetEase(Ease.OutSine)
            .OnComplete(() => targetItem.adapter.touchable.EnableTouch());
    }
}
