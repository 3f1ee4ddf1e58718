/*
 * Maps a press to one of count equal horizontal slots, clamped to 0..count-1; with width 300 and
 * count 3, local x 0 gives slot 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StagesScrollBarSelectScript : MonoBehaviour, IPointerDownHandler {
	public int count;
   public void OnPointerDown(PointerEventData eventData)
   {
		Vector2 point;
		RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, eventData.position, eventData.pressEventCamera, out point);
		var slot = Mathf.Clamp(Mathf.FloorToInt((point.x + ((RectTransform)transform).sizeDelta.x / 2) / ((RectTransform)transform).sizeDelta.x / (1.0f / count)), 0, count - 1);
   }
}
