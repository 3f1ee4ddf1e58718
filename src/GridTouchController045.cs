/*
 * Turns pointer events into points in the grid's space for Puzzle045. A press on a chain head's
 * cell selects that cell, a drag asks the puzzle to move the chain toward the touched neighbour,
 * and a release clears the selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GridTouchController045 : Element, IPointerDownHandler, IPointerUpHandler, IDragHandler {
	public Puzzle045 puzzleController;
	public RectTransform cellsParentRect;

	public Vector2 GetTouchPoint(PointerEventData eventData){
		Vector2 result;
		// The result is local to cellsParentRect, the same space as cell positions, so distance
		// and Contains checks compare like with like.
		RectTransformUtility.ScreenPointToLocalPointInRectangle (cellsParentRect, eventData.position, eventData.pressEventCamera, out result);

		return result;
	}

	public void OnPointerDown(PointerEventData eventData) {
		Cell045 targetCell = puzzleController.FindCellFromTouch (GetTouchPoint(eventData));
		if (targetCell) {
			puzzleController.curentCell = targetCell;
			SFXManager.Inst.PlayGameSimpleHit ();
		}
	}

	public void OnPointerUp(PointerEventData eventData) {
		puzzleController.curentCell = null;
	}

	public void OnDrag(PointerEventData eventData) {
		if (puzzleController.curentCell) {
			puzzleController.Check (GetTouchPoint(eventData));
		}
	}
}
