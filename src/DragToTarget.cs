/*
 * Tests, after each drag ends, whether the element's anchored position is within distance of zero,
 * and once it is, runs the configured reactions and then onTrueAction; OnEndDrag hands off to the
 * inherited CheckCondition.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[RequireComponent(typeof(Touchable))]
public class DragToTarget : ConditionBase, IEndDragHandler
{
	public float distance;
	public float doMove;
    
	[Header("On True Action")]
	public bool disableTouch = true;
	public float doFade = -1;
	public Vector2 doScale = Vector2.zero;

	private bool isChecked, isComplete;

	public override bool IsTrueCondition()
	{
		// Each drop is evaluated until one passes; from then on the result stays complete.
		if (!isChecked)
		{
			// Example: with distance 20, a position of (12, 16) is exactly 20 away and passes.
			isComplete = Vector2.Distance(rect.anchoredPosition, Vector2.zero) <= distance;
			isChecked = isComplete;
		}
		return isComplete;
	}
	
	public override void OnConditionTrueAction()
	{
		if (disableTouch)
		{
			adapter.touchable.DisableTouch();
		}
		// A negative doMove skips moving, zero snaps to the origin at once, and a positive value
		// is the tween length in seconds.
		if (doMove >= 0)
		{
            if (doMove == 0)
                rect.anchoredPosition = Vector2.zero;
            else
			    rect.DOAnchorPos(Vector2.zero, doMove).SetEase(Ease.InSine);
		}

		// -1 means no fade; any other value is the target alpha.
		if (doFade != -1)
		{
			adapter.image.DOFade(doFade, 0.5f).SetEase(Ease.InSine);
		}

		if (doScale != Vector2.zero)
		{
			rect.DOScale(new Vector3(doScale.x, doScale.y, 1), 0.5f).SetEase(Ease.InSine);
		}
		
		onTrueAction.Invoke();
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		CheckCondition();
	}
}
