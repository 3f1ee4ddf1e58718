/*
 * Touchable item that, on press, replays a scale-up-and-back tween on its image, plays its sound
 * and fires onTouch.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

public class Item047 : Element, IPointerDownHandler {

	public RectTransform imageRect;
	Tween pressTween;
	public UnityEvent onTouch;

	void Awake(){
		// The tween is paused and not auto-killed, so Restart can replay it on every press.
		pressTween = imageRect.DOScale (new Vector3 (1.2f, 1.2f, 1f), 0.2f).SetEase (Ease.OutQuad).SetLoops (2, LoopType.Yoyo).SetAutoKill(false).Pause();
	}

	public void OnPointerDown(PointerEventData eventData) {
		pressTween.Restart();
		audio.Play ();
		onTouch.Invoke ();
	}
}
