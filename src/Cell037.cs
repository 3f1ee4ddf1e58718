/*
 * A cell that may hold one Item037. A tap slides its item into the first empty neighbour in
 * nearCells order. Push records the item and fires OnCellPush before animating the item to the
 * cell's anchored position, so listeners already see the new occupancy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Cell037 : Element, IPointerDownHandler, IEventSystemHandler
{
	public Cell037[] nearCells;

	public Item037 item;

	public Item037 startItem;

	public Item037 finishItem;

	public CallbackAction OnCellPush;

	public bool isEmpty => item == null;

	private void Awake()
	{
		if (startItem != null)
		{
			item = startItem;
			item.pos = pos;
		}
	}

	public void Push(Item037 targetItem)
	{
		if (item != null)
		{
			Debug.LogError("[Error] Cell: '" + base.name + "' already contains Item: '" + item.name + "'");
		}
		item = targetItem;
		OnCellPush();
		item.rect.DOAnchorPos(pos, 0.3f).SetEase(Ease.OutSine);
	}

	/// <summary>
	/// The move happens only into an existing, empty neighbour, which keeps Push from receiving an
	/// occupied cell.
	/// </summary>
	private void Move(int direction)
	{
		if (item != null)
		{
			Cell037 cell = nearCells[direction];
			if (cell != null && cell.isEmpty)
			{
				Item037 targetItem = item;
				item = null;
				cell.Push(targetItem);
			}
		}
	}

	private void TryPushToEmptyNearCell()
	{
		if (item == null)
		{
			return;
		}
		// -1 marks that no neighbour is empty, and then the tap changes nothing.
		int direction = -1;
		for (int i = 0; i < nearCells.Length; i++)
		{
			if (nearCells[i] != null && nearCells[i].isEmpty)
			{
				direction = i;
				break;
			}
		}
		if (direction != -1)
		{
			Move(direction);
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		SFXManager.Inst.PlayGameSimpleHit();
		TryPushToEmptyNearCell();
	}
}
