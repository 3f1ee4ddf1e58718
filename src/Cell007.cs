/*
 * Grid cell for a swap puzzle. It holds one Item007, shows row, column and cover indicators from a
 * 0–3 state, and swaps items when one is dropped on it. Push tweens an item into place and blocks
 * its touch until it lands. It then reshows the indicators that a drag hid through
 * TemporallyDisableIndicator.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Cell007 : Element
{
    public Item007 item;

    public Image coverIndicator;
    public Image indicatorRow;
    public Image indicatorColumn;

    public CallbackAction onPushed;

    [SerializeField]
    [Tooltip("0 - Disabled\n1 - Row\n2 - Column\n3 - All")]
    private int indicatorState = 0;

    private bool IsIndicatorValueTrue {get { return indicatorState == 3; }}

    public void UpdateIndicator()
    {
        // State 3 lights all three images, 1 only the row bar, 2 only the column bar, and 0 none.
        coverIndicator.enabled = IsIndicatorValueTrue;
        indicatorRow.enabled = indicatorState == 1 || indicatorState == 3;
        indicatorColumn.enabled = indicatorState == 2 || indicatorState == 3;
    }

    public void TemporallyDisableIndicator()
    {
        coverIndicator.enabled = false;
        indicatorRow.enabled = false;
        indicatorColumn.enabled = false;
    }

	public void SetIndicatorState(int state)
	{
		this.indicatorState = state;
		UpdateIndicator();
	}

    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            var movingItem = eventData.pointerDrag.GetComponent<Item007>();
            if (movingItem)
            {
                // The dragged item's old cell takes this cell's item first, reading
                // movingItem.cell before the next Push reassigns it. With the two calls reversed,
                // both pushes would target this cell, and both items would end up here.
                movingItem.cell.Push(item, false);
                Push(movingItem, true);
                // Listeners such as Puzzle007 recheck the whole grid on this call.
                onPushed();
            }
        }
    }

    public void Push(Item007 targetItem, bool fast)
    {
        targetItem.cell = this;
        item = targetItem;
        // Drawing the item last keeps it above neighbouring cells and items while it moves.
        targetItem.transform.SetAsLastSibling();
        targetItem.adapter.touchable.DisableTouch();
        targetItem.transform.DOLocalMove(targetItem.cell.transform.localPosition, fast ? 0.4f : 0.4f)
                  .SetEase(Ease.OutSine).OnComplete(() => 
                  {
                      targetItem.adapter.touchable.EnableTouch();
                      // Runs on arrival, restoring the indicators for the cell's current state.
                      UpdateIndicator();
                  });
    }
}
