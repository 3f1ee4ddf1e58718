/*
 * Slot that holds at most one Item009. A drop on an empty slot moves the dragged item there and
 * raises onPushed. Push moves the item to this slot's pos plus itemOffset, quickly for drops and
 * slowly otherwise, with touch disabled during the move.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Cell009 : Element, IDropObjectHandler
{
	public Item009 item;
    [HideInInspector]
    public Vector2 itemOffset;

    public CallbackAction onPushed;

    public void OnDropObject(PointerEventData eventData)
    {
		// An occupied slot ignores the drop, and the item's end-drag handler then returns it to
		// its own cell.
		if (item)
		{
			return;
		}
		
		if (eventData.pointerDrag != null)
        {
            var movingItem = eventData.pointerDrag.GetComponent<Item009>();
            if (movingItem)
            {
                Push(movingItem, true);
                onPushed();
            }
        }
    }

    public void Push(Item009 targetItem, bool fast)
    {
        // The old slot is cleared only if it still points to this item, so a slot already given
        // another item keeps it.
        if (targetItem.cell.item == targetItem)
        {
            targetItem.cell.ResetItem();
        }

        targetItem.cell = this;
        item = targetItem;

        targetItem.transform.SetAsLastSibling();
        targetItem.adapter.touchable.DisableTouch();
        targetItem.transform.DOLocalMove(targetItem.cell.pos + targetItem.cell.itemOffset, fast ? 0.1f : 0.6f)
                  .SetEase(Ease.OutSine).OnComplete(() => 
                  {
                      targetItem.adapter.touchable.EnableTouch();
                  });
    }

	public void ResetItem()
	{
		item = null;
	}
}
