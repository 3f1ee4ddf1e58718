/*
 * Button that, when pressed, passes itself to onTouchCallback, replays a shrink-and-back scale
 * tween and plays its sound. Its cells list names the cells a listener rotates.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class Button039 : Element, IPointerDownHandler {
	public List<Cell039> cells;
	public delegate void Button039CallbackAction(Button039 button);

	Tween pressTween;
	public Button039CallbackAction onTouchCallback;

	void Awake(){
		// The tween is paused and not auto-killed, so Restart can replay it on every press.
		// ForceInit records the starting scale now.
		pressTween = rect.DOScale (new Vector3 (0.8f, 0.8f, 1f), 0.1f).SetEase (Ease.OutSine).SetLoops (2, LoopType.Yoyo).SetAutoKill(false).Pause();
		pressTween.ForceInit ();
	}

	public void OnPointerDown(PointerEventData eventData) {
		onTouchCallback (this);
		pressTween.Restart();
		audio.Play ();
	}
}
