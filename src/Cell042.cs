/*
 * Cell of a sliding-tile grid. A swipe moves its item into the neighbour in that direction if the
 * neighbour is empty, calling OnCellBeginPush before the slide and OnCellPushed(this) once it
 * lands. Value gives the held item's value, or the cell's own value when the cell is empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Cell042 : SwipeBaseListener, IPointerDownHandler {
	public delegate void CallbackCell042OnPushedAction(Cell042 pushedCell);

	public Cell042[] nearCells;
	public int value;
	public Item042 item;
	public Item042 startItem;
	public CallbackAction OnCellBeginPush;
	public CallbackCell042OnPushedAction OnCellPushed;

	public bool isEmpty{
		get{
			return item == null;
		}
	}

	public int Value{
		get{
			if (item != null)
				return item.value;
			return value;
		}
	}

	void Awake(){
		if (startItem) {
			item = startItem;
			item.pos = pos;
		} 
	}

	public void Push(Item042 targetItem){
		// An occupied target only logs the error; its item is still overwritten.
		if (item != null) {
			Debug.LogError ("[Error] Cell: '" + name + "' already contains Item: '" + item.name + "'");
		}

		OnCellBeginPush ();

		item = targetItem;
		item.rect.DOAnchorPos (pos, 0.3f).SetEase (Ease.OutSine).OnComplete(() => OnCellPushed(this));
	}

	void Move(int direction){
		if (item == null)
			return;

		Cell042 nextCell = nearCells [direction];
		if (nextCell && nextCell.isEmpty) {
			Item042 targetItem = item;
			// The source is emptied before the push, so it reads as empty as soon as the move
			// starts.
			item = null;

			nextCell.Push (targetItem);
		}
	}

	public override void OnSwipe(float angle){
		// Rounds the angle to the nearest quarter turn. For example, 30 gives 75/90 = 0, 100 gives
		// 145/90 = 1 and 350 gives 395/90 = 4, which wraps to 0. nearCells is therefore indexed in
		// 90-degree steps, and a null neighbour cancels the move.
		int direction = (int)(angle + 45f) / 90;
		if (direction == 4)
			direction = 0;
		Move (direction);
	}

	public void OnPointerDown(PointerEventData eventData) {
		SFXManager.Inst.PlayGameSimpleHit ();
	}
}
