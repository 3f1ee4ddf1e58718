/*
 * Chain puzzle. The player grabs a chain by its head item's cell and drags it one cell at a time
 * into an empty neighbour. It is solved when every solution item sits on a cell flagged
 * solutionCell. GridTouchController045 feeds in the touch points, and curentCell follows the
 * grabbed end as it moves.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle045 : ConditionBase {
	public float minActionDistance;
	public float maxActionDistance;

	public GridTouchController045 gridTouchController;
	public Cell045[] cells;
	public Item045[] headItems;
	public Item045[] solutionsItems;

	public Cell045 curentCell;

	void Awake(){
	}

	public override bool IsTrueCondition(){
		bool result = true;

		for (int i = 0; i < solutionsItems.Length; i++) {
			if (!solutionsItems [i].cell.solutionCell) {
				result = false;
				break;
			}
		}

		// On success the grab is dropped, so later drags do nothing.
		if (result) {
			curentCell = null;
		}

		return result;
	}

	public Cell045 FindCellFromTouch(Vector2 touchPoint){
		for(int i = 0; i < headItems.Length; i++){
			Cell045 cell = headItems [i].cell;
			if (cell.Contains (touchPoint)) {
				return cell;
			}
		}

		return null;
	}

	public void Check(Vector2 touchPoint){
		Cell045 targetCell = curentCell.GetNearCellAtPoint (touchPoint, minActionDistance, maxActionDistance);
		// The chain moves only into a neighbour that is in range and empty.
		if (targetCell && !targetCell.item) {
			Move (curentCell.item, targetCell);
			SFXManager.Inst.PlayGameSimpleHit ();
		}
	}

	/// <summary>
	/// The grabbed item takes targetCell, and each following item takes the cell its predecessor
	/// left. The cell freed by the last item is emptied. For example, a chain on cells 5, 6, 7
	/// dragged into 4 ends on 4, 5, 6 with 7 empty.
	/// </summary>
	void Move(Item045 item, Cell045 targetCell){
		bool fromFirst = item.isFirst;

		Item045 currentItem = item;
		Cell045 prevCell = targetCell;

		while (currentItem != null) {
			Cell045 cell = currentItem.cell;

			prevCell.item = currentItem;
			currentItem.cell = prevCell;

			currentItem.rect.DOLocalMove(currentItem.cell.pos, 0.15f).SetEase (Ease.OutSine);

			prevCell = cell;
			currentItem = currentItem.Next (fromFirst);
		}

		prevCell.item = null;

		// The grab follows the moved end, so the next drag step is measured from its new cell.
		curentCell = targetCell;

		CheckCondition ();
	}
}
