/*
 * Puts each cell's start item in place at Awake and re-checks after every touch. It is solved when
 * each cell's item id (0 for empty) matches its trueId.
 */
using UnityEngine;

public class Puzzle049 : ConditionBase {
	public Cell049[] cells;

	void Awake(){
		for (int i = 0; i < cells.Length; i++) {
			Cell049 cell = cells [i];
			cell.onAction = new CallbackAction (CheckCondition);

			cell.item = cell.startItem;
			if (cell.startItem != null) {
				cell.item.pos = cell.pos;
			}
		}
	}

	public override bool IsTrueCondition(){
		bool result = true;

		for (int i = 0; i < cells.Length; i++) {
			if (!cells [i].IsTrue ()) {
				result = false;
				break;
			}
		}

		return result;
	}
}
