/*
 * Runs a cell-path puzzle. Awake wires each cell's callbacks to this object. The first selected
 * cell deactivates the others; each later cell is enabled with its direction from the last enabled
 * cell, whose neighbours then become active. The check passes only when no cell is still
 * available. Otherwise the leftover cells are marked, an error sound plays, and the puzzle resets
 * half a second later.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle050 : ConditionBase {

	public Cell050[] cells;
	public AudioClip errorSound;

	private Cell050 selectedCell;

	// Use this for initialization
	void Awake () {
		// Callbacks are assigned here, so cells can only report to the puzzle after Awake.
		foreach(Cell050 cell in cells) {
			cell.onSelectedAction = OnCellSelectedAction;
			cell.onLastEnabledAction = OnCellLastEnabledAction;
			cell.onPuzzleCheckAction = CheckCondition;
		}
	}

	public void Reset() {
		selectedCell = null;

		foreach(Cell050 cell in cells) {
			cell.Reset();
		}
	}

	public void DeactivateOther(Cell050 targetCell) {
		foreach(Cell050 cell in cells) {
			if(cell != targetCell) {
				cell.Deactivate();
				cell.HideArrow();
			}
		}
	}

	private void OnCellSelectedAction(Cell050 targetCell) {
		if(selectedCell == null) {
			DeactivateOther(targetCell);
			// -1 marks the starting cell, which has no incoming direction.
			targetCell.Enable(-1);
		}
		else {
			// The previous cell's neighbours are switched off before the new cell is enabled, so
			// only cells next to the latest one can be chosen.
			selectedCell.DeactivateNearCells();
			int dir = selectedCell.GetDirection(targetCell);
			targetCell.Enable(dir);
		}
	}

	private void OnCellLastEnabledAction(Cell050 targetCell) {
		selectedCell = targetCell;
		targetCell.ActivateNearCells();
	}

	public override bool IsTrueCondition() {
		bool result = true;

		foreach(Cell050 cell in cells) {
			// Any single available cell means the path has not covered the grid.
			if(cell.IsAvailable == true) {
				result = false;
				break;
			}
		}

		if(result == false) {
			foreach(Cell050 cell in cells) {
				if(cell.IsAvailable == true) {
					cell.Enable(-2);
				}
			}
			// The delay keeps the -2 marking visible for 0.5 s before everything resets.
			DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() => {
				Reset();
			});
			SFXManager.Inst.PlayCustomSound(errorSound);
		}

		return result;
	}
}
