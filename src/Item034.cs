/*
 * A draggable piece with a start position and a field area. Reset records whether the piece's
 * screen point lies inside fieldBounds. Complete marks it inside and slides it to a target. Only
 * pieces outside the field fade when the puzzle shows or hides. Ending a drag calls onEndDrag,
 * which must be assigned first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Item034 : Element, IPointerDownHandler, IEventSystemHandler, IEndDragHandler
{
	public delegate void CallbackItemEndDrag034Action(Item034 dragItem);

	public Vector2 startPos;

	public RectTransform fieldBounds;

	private bool isInsideField;

	public CallbackItemEndDrag034Action onEndDrag;

	private Tween fadeTween;

	private void Awake()
	{
		pos = startPos;
		// From() makes the paused tween run from alpha 0 to the current alpha, so Restart fades in
		// and PlayBackwards fades out.
		fadeTween = image.DOFade(0f, 0.5f).SetEase(Ease.InQuad).From()
			.SetAutoKill(false)
			.Pause();
	}

	public void Reset()
	{
		Camera guiCamera = GUIManager.Inst.camera;
		Vector2 point = guiCamera.WorldToScreenPoint(worldPos);
		isInsideField = RectTransformUtility.RectangleContainsScreenPoint(fieldBounds, point, guiCamera);
	}

	public void Complete(Vector2 targetPos)
	{
		isInsideField = true;
		PlayCompleteAnimation(targetPos);
	}

	private void PlayCompleteAnimation(Vector2 targetPos)
	{
		rect.DOAnchorPos(targetPos, 0.5f).SetEase(Ease.OutSine);
	}

	private void PlayResetAnimation()
	{
		rect.DOAnchorPos(startPos, 0.5f).SetEase(Ease.OutSine);
	}

	public void OnPuzzleShow()
	{
		if (!isInsideField)
		{
			fadeTween.Restart();
		}
	}

	public void OnPuzzleHide()
	{
		if (!isInsideField)
		{
			fadeTween.PlayBackwards();
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		transform.SetAsLastSibling();
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		onEndDrag(this);
	}
}
