/*
 * Each Button046 adds its value to the row its id selects (ids 1 to 3; 0 means no row). A row
 * whose total equals its trueValues entry lights its indicator, and the puzzle needs all three
 * rows to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class Puzzle046 : ConditionBase {
	public int[] trueValues;
	public Image[] indicators;
	public Button046[] buttons;

	int[] values = new int[3];

	void Awake(){
		for(int i = 0; i < buttons.Length; i++){
			buttons [i].onAction = new CallbackAction(CheckCondition);
		}
	}

	public override bool IsTrueCondition(){
		bool result = true;

		for(int i = 0; i < values.Length; i++){
			values [i] = 0;
		}

		for (int i = 0; i < buttons.Length; i++) {
			Button046 button = buttons [i];
			// For example, buttons with values 4 and 5, both at id 2, give values[1] = 9.
			int rowId = button.id - 1;
			if(rowId >= 0)
				values [rowId] += button.value;
		}

		for(int i = 0; i < values.Length; i++){
			bool actionIsTrue = values [i] == trueValues [i]; 
			indicators [i].SetAlpha (actionIsTrue ? 1 : 0);
			if (result) {
				if (!actionIsTrue) {
					result = false;
				}
			}
		}

		return result;
	}
}
