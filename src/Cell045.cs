/*
 * Cell of the chain grid. Given a touch point, it returns the neighbour that contains the point,
 * but only when the touch lies strictly between the minimum and maximum distances from this cell.
 */
using UnityEngine;

public class Cell045 : Element {
	public bool solutionCell;
	public Item045 item;

	public Cell045[] nearCells;

	public Cell045 GetNearCellAtPoint(Vector2 touchPoint, float minSearchDistance, float maxSearchDistance){
		float distance = Vector2.Distance (pos, touchPoint);

		if (distance > minSearchDistance && distance < maxSearchDistance) {
			for (int i = 0; i < nearCells.Length; i++) {
				Cell045 cell = nearCells [i];
				if (cell && cell.Contains (touchPoint)) {
					return cell;
				}
			}
		}

		return null;
	}

	public bool Contains(Vector2 point){
		// Subtracting pos expresses the point relative to the cell before testing it against the
		// rect's bounds.
		return rect.rect.Contains (point - pos);
	}
}
