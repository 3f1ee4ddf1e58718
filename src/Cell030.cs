/*
 * A tappable grid cell with one reusable alpha fade. Enable, Activate and Reset each set the color
 * or pause, then restart the fade or run it backwards. Enabled cells are skipped by the near-cell
 * methods, which activate or reset only the other neighbours. Active cells are the touchable ones.
 * A tap goes through OnAction, which must be assigned before any pointer event arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Cell030 : Element, IPointerDownHandler, IEventSystemHandler
{
	public delegate void OnCell030Action(Cell030 cell);

	public string value;

	public Color activeColor;

	public Color enabledColor;

	public Cell030[] nearCells;

	private bool isEnabled;

	private Tween fadeTween;

	public OnCell030Action OnAction;

	private void Awake()
	{
		// Both alphas are zeroed, so each color assignment leaves the image transparent and the
		// fade supplies the visible alpha.
		activeColor.a = 0f;
		enabledColor.a = 0f;
		fadeTween = image.DOFade(1f, 0.3f).SetEase(Ease.InSine).SetAutoKill(false)
			.Pause();
		// ForceInit captures the starting alpha now, so later Restart and PlayBackwards calls
		// reuse it.
		fadeTween.ForceInit();
	}

	public void Enable()
	{
		isEnabled = true;
		touchable = false;
		image.color = enabledColor;
		if (fadeTween.IsPlaying())
		{
			fadeTween.Pause();
		}
		if (image.color.a == 0f)
		{
			fadeTween.Restart();
		}
	}

	public void Activate()
	{
		touchable = true;
		image.color = activeColor;
		if (fadeTween.IsPlaying())
		{
			fadeTween.Pause();
		}
		fadeTween.Restart();
	}

	public void Reset()
	{
		isEnabled = false;
		touchable = false;
		if (fadeTween.IsPlaying())
		{
			fadeTween.Pause();
		}
		if (image.color.a > 0f)
		{
			fadeTween.PlayBackwards();
		}
	}

	public void DeactivateNearCells()
	{
		foreach (Cell030 nearCell in nearCells)
		{
			if (nearCell != null && !nearCell.isEnabled)
			{
				nearCell.Reset();
			}
		}
	}

	public bool ActivateNearCells()
	{
		bool result = false;
		foreach (Cell030 nearCell in nearCells)
		{
			if (nearCell != null && !nearCell.isEnabled)
			{
				nearCell.Activate();
				result = true;
			}
		}
		return result;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		OnAction(this);
		SFXManager.Inst.PlayGameSimpleHit();
	}
}
