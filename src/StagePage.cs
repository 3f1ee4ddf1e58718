/*
 * Animates one page of the stage picker sliding in from, and out to, an offset of (580, -420) with
 * a 10-degree tilt. When each move ends it calls onPageShowed or onPageHided, so both callbacks
 * must be assigned before a tween completes.
 */
using DG.Tweening;
using Managers;
using UnityEngine;

public class StagePage : MonoBehaviour
{
	[SerializeField] CanvasGroup canvasGroup;
	[Space]
	public GameObject iconDoors1;
	public GameObject iconDoors2;
	public GameObject iconDoors3;
	public GameObject iconDoors5;
	
	/// <summary>
	/// Write-only switch for whether the page receives raycasts.
	/// </summary>
	public bool touchable
	{
		set { this.canvasGroup.blocksRaycasts = value; }
	}
	
	Tween showTween, hideTween;

	public CallbackAction onPageHided, onPageShowed;
	
	void Awake()
	{
		// On iOS, with the door icons assigned, icons 1 and 2 are hidden and icons 3 and 5 move to
		// x = -100 and x = 100.
		if (Const.IS_IOS && this.iconDoors1 != null)
		{
			this.iconDoors1.SetActive(false);
			this.iconDoors2.SetActive(false);
			
			var d3pos = ((RectTransform)this.iconDoors3.transform).anchoredPosition;
			var d5pos = ((RectTransform)this.iconDoors5.transform).anchoredPosition;
			d3pos.x = -100;
			d5pos.x = 100;
			((RectTransform)this.iconDoors3.transform).anchoredPosition = d3pos;
			((RectTransform)this.iconDoors5.transform).anchoredPosition = d5pos;
		}
		// для forcedinit сохраняем текущую удачно позиции
		var finalPos = ((RectTransform)this.transform).anchoredPosition;
		var finalAngle = this.transform.localRotation;

		this.showTween = DOTween.Sequence()
		.Join(((RectTransform)this.transform).DOAnchorPos(new Vector2(580, -420), 0.4f).From().SetEase(Ease.OutBack))
		.Join(this.transform.DOLocalRotate(new Vector3(0, 0, 10), 0.4f, RotateMode.Fast).From().SetEase(Ease.OutBack))
		.SetAutoKill(false)
		.Pause()
		.OnComplete(
			()=>{
				this.onPageShowed();
			}
		);
		
		this.hideTween = DOTween.Sequence()
		.Join(((RectTransform)this.transform).DOAnchorPos(new Vector2(580, -420), 0.4f).SetEase(Ease.InBack))
		.Join(this.transform.DOLocalRotate(new Vector3(0, 0, 10), 0.4f, RotateMode.Fast).SetEase(Ease.InBack))
		.SetAutoKill(false)
		.Pause()
		.OnComplete(
			()=>{
				this.onPageHided();
			}
		);

		// ForceInit on the From tween can move the page to its start offset, so the saved resting
		// pose is restored before hideTween is initialized, letting hideTween take that pose as
		// its start.
		this.showTween.ForceInit();
		((RectTransform)this.transform).anchoredPosition = finalPos;
		this.transform.localRotation = finalAngle;
		this.hideTween.ForceInit();
	}

	public void Show()
	{
		if (!this.gameObject.activeSelf)
			this.gameObject.SetActive(true);

		this.showTween.Restart();
	}

	public void Hide()
	{
		this.hideTween.Restart();
	}
}
