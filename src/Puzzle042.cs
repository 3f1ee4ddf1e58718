/*
 * Number puzzle on a 3x3 grid of Cell042. Each push locks the grid for the slide, and each landing
 * re-checks the grid, lighting one indicator per row or column whose values add up to requiredSum.
 * Start runs the check once so the indicators match the starting layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class Puzzle042 : ConditionBase {
	[Space]
	public Element cellsGroup;
	public Cell042[] cells;
	public Item042[] items;
	public Image[] indicators;
	public AudioClip moveSound;

	public int requiredSum = 15;

	void Awake(){
		for(int i = 0; i < cells.Length; i++){
			Cell042 cell = cells [i];
			cell.OnCellBeginPush = new CallbackAction(OnCellBeginPush);
			cell.OnCellPushed = OnCellPushed;
		}
	}

	void Start(){
		CheckCondition ();
	}

	void OnCellBeginPush(){
		cellsGroup.touchable = false;
		SFXManager.Inst.PlayCustomSound (moveSound);
	}

	void OnCellPushed(Cell042 pushedCell){
		CheckCondition ();
	}

	public override bool IsTrueCondition(){
		bool result = true;

		// Cells are row-major: row i is cells 3i to 3i+2 and column i is cells i, i+3 and i+6.
		// Indicators 0 to 2 are rows and 3 to 5 are columns, and all six are updated even after a
		// failure.
		int count = 3;
		for (int i = 0; i < count; i++) {
			bool sumIsRequiredLeft = cells [i * count].Value + cells [i * count + 1].Value + cells [i * count + 2].Value == requiredSum;
			bool sumIsRequiredTop = cells [i].Value + cells [i + count].Value + cells [i + count*2].Value == requiredSum;

			indicators [i].SetAlpha (sumIsRequiredLeft ? 1 : 0);
			indicators [i + count].SetAlpha (sumIsRequiredTop ? 1 : 0);

			if (result) {
				if (!sumIsRequiredTop || !sumIsRequiredLeft) {
					result = false;
				}
			}
		}

		// Touch comes back only when the grid is unsolved, so a solved grid stays locked.
		if (!result) {
			cellsGroup.touchable = true;
		}

		return result;
	}
}
