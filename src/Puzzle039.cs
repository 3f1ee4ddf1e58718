/*
 * Rotation puzzle. Each button shifts the items along its own cells by one place, with the last
 * wrapping to the first, and every finished slide calls CheckCondition. The puzzle is solved once
 * no "Item039" tween is running and every cell holds its trueItem.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Puzzle039 : ConditionBase {
	public CanvasGroup buttonsGroup;

	[Space]
	public Cell039[] cells;
	public Item039[] items;
	public Button039[] buttons;

	Tween buttonsHideTween;

	void Awake(){
		for(int i = 0; i < cells.Length; i++){
			cells [i].onPushed = new CallbackAction (CheckCondition);
		}

		for(int i = 0; i < buttons.Length; i++){
			buttons [i].onTouchCallback = OnButtonTouch;
		}

		buttonsHideTween = buttonsGroup.DOFade (0f, 1f).SetEase(Ease.InQuad).Pause();
		buttonsHideTween.ForceInit ();
	}

	public void PlayButtonsHideTween(){
		buttonsHideTween.Play ();
	}

	/// <summary>
	/// Cells holding A, B, C end up holding C, A, B. lastItem is read first because the loop
	/// overwrites the last cell before anything else.
	/// </summary>
	void OnButtonTouch(Button039 button){
		Item039 lastItem = button.cells [button.cells.Count - 1].item;

		for(int i = button.cells.Count - 1; i > 0; i--){
			button.cells[i].Push(button.cells[i - 1].item);
		}

		button.cells [0].Push (lastItem);
	}

	public override bool IsTrueCondition(){
		bool result = true;

		// A slide still running makes the result false, because cells already report their new
		// item while it is moving.
		for (int i = 0; i < items.Length; i++) {
			if (DOTween.IsTweening ("Item039")) {
				result = false;
				break;
			}
		}

		if (result) {
			for (int i = 0; i < cells.Length; i++) {
				if (!cells [i].IsTrue ()) {
					result = false;
					break;
				}
			}
		}
		return result;
	}
}
