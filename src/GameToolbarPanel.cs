/*
 * Slides the toolbar in from local (600, 30) to its Awake position over 0.35 s, and back out to
 * (600, 30) over 0.5 s; Restart lets each replay.
 */
using UnityEngine;
using DG.Tweening;

public class GameToolbarPanel : MonoBehaviour {

	private Tween showTween;
	private Tween hideTween;

	private void Awake()
	{
		Vector2 offsetPos = new Vector2(600f, 30f);

		showTween = transform.DOLocalMove(offsetPos, 0.35f)
            .SetEase(Ease.OutSine)
			.From()
			.SetAutoKill(false)
			.Pause();
		hideTween = transform.DOLocalMove(offsetPos, 0.5f)
			.SetEase(Ease.InSine)
			.SetAutoKill(false)
			.Pause();
	}

	public void Show()
	{
		showTween.Restart();
	}

	public void Hide()
	{
		hideTween.Restart();
	}
}
