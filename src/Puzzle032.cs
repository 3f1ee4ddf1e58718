/*
 * Checks three rotatable elements against maxSolutionRange. The first two count near any multiple
 * of 90 degrees, the third only near 0 degrees. OnComplete then turns each one to its nearest
 * allowed angle.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle032 : ConditionBase
{
	public float maxSolutionRange;

	public Element item1;

	public Element item2;

	public Element item3;

	public override bool IsTrueCondition()
	{
		bool result = true;
		if (GetAbsDeltaAngle(item1.rect.localEulerAngles.z, 90f) > maxSolutionRange)
		{
			result = false;
		}
		if (GetAbsDeltaAngle(item2.rect.localEulerAngles.z, 90f) > maxSolutionRange)
		{
			result = false;
		}
		if (GetAbsDeltaAngle(item3.rect.localEulerAngles.z) > maxSolutionRange)
		{
			result = false;
		}
		return result;
	}

	public void OnComplete()
	{
		float duration = 0.5f;
		item1.transform.DOLocalRotate(new Vector3(0f, 0f, Mathf.Round(item1.rotation / 90f) * 90f), duration).SetEase(Ease.OutSine);
		item2.transform.DOLocalRotate(new Vector3(0f, 0f, Mathf.Round(item2.rotation / 90f) * 90f), duration).SetEase(Ease.OutSine);
		item3.transform.DOLocalRotate(new Vector3(0f, 0f, Mathf.Round(item3.rotation / 360f) * 360f), duration).SetEase(Ease.OutSine);
	}

	/// <summary>
	/// Returns the distance to the nearest multiple of target, from 0 to target/2. Example: current
	/// 350, target 90: Repeat(-260, 90) is 10, which is under 45, so the result is 10.
	/// </summary>
	public float GetAbsDeltaAngle(float current, float target = 360f)
	{
		float halfTarget = target / 2f;
		float delta = Mathf.Repeat(target - current, target);
		if (delta > halfTarget)
		{
			delta -= target;
		}
		return Mathf.Abs(delta);
	}
}
