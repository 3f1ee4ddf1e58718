/*
 * Path cell. Enabling it in a direction fades in its item, and when that fade completes it enables
 * the next available neighbour in the same direction. The chain runs until a neighbour is missing,
 * locked or already enabled, and that final cell is reported through onLastEnabledAction. Touching
 * an available cell calls onSelectedAction. ActivateNearCells makes the free neighbours touchable
 * and points arrows at them. Reset fades the item out and makes the cell touchable again when the
 * fade ends. Locked cells show lockedSprite and ignore every step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Cell050 : Element, IPointerDownHandler {
	public Cell050[] nearCells;

	[Space (10)]
	public bool isLocked;

	/// <summary>
	/// isActive records whether Activate has turned touch on. isEnabled marks the cell as part of
	/// the path, which makes it unavailable.
	/// </summary>
	bool isActive;
	bool isEnabled;

	public Image itemImage;
	public Image arrow;
	public Sprite lockedSprite;
	public Sprite enabledStartSprite;
	public Sprite enabledSprite;
	public AudioClip enableCellSound;

	public delegate void OnCell050Action(Cell050 cell);

	public OnCell050Action onSelectedAction;
	public OnCell050Action onLastEnabledAction;
	public CallbackAction onPuzzleCheckAction;

	Color transparentColor = new Color (1f, 1f, 1f, 0f);
	/// <summary>
	/// errorColor tints the item while keeping alpha at zero; the show tween fades it up to full.
	/// </summary>
	Color errorColor = new Color (0.5f, 1f, 1f, 0f);

	public bool IsAvailable{
		get{
			return !isLocked && !isEnabled;
		}
	}

	/// <summary>
	/// Judged from the sprite, not the isEnabled flag. A cell enabled with direction -2 shows
	/// lockedSprite, so it reads as not enabled.
	/// </summary>
	public bool IsEnabled{
		get{
			return itemImage.sprite == enabledSprite || itemImage.sprite == enabledStartSprite;
		}
	}

	Tween arrowShowTween;
	Tween arrowHideTween;
	Tween itemShowTween;
	Tween itemHideTween;

	/// <summary>
	/// These fields carry Enable's decision to the show tween's completion callback, which either
	/// reports the chain's end or enables the next cell. A direction of -1 or below chains nothing.
	/// </summary>
	bool isLastEnabledCellForTweenCallback;
	int directionForTweenCallback;
	Cell050 nextCellForTweenCallback;

	void Awake(){
		if (isLocked) {
			SetItemSprite (lockedSprite);
			itemImage.color = Color.white;

			touchable = false;
		} else {
			itemShowTween = itemImage.DOFade (1f, 0.1f).SetEase (Ease.OutSine).SetAutoKill (false).OnComplete(() => {
				if (isLastEnabledCellForTweenCallback) {
					onLastEnabledAction (this);
				}
				else {
					if (directionForTweenCallback >= 0) {
						nextCellForTweenCallback.Enable (directionForTweenCallback);
					}
				}
			}).Pause();

			itemHideTween = itemImage.DOFade(0f, 0.3f).SetEase (Ease.InSine).SetAutoKill (false).OnComplete(() => {
				itemImage.color = transparentColor;
				Activate ();
				}).Pause();

			// ForceInit records the current alpha as each tween's start value. Setting white just
			// before the hide tween's ForceInit makes that tween start from full alpha, and the
			// final transparent colour hides the cell's item at start.
			itemShowTween.ForceInit ();
			itemImage.color = Color.white;

			itemHideTween.ForceInit ();
			itemImage.color = transparentColor;

			arrowShowTween = arrow.DOFade (1f, 0.2f).SetEase (Ease.OutSine).SetAutoKill (false).Pause();
			arrowHideTween = arrow.DOFade (0f, 0.2f).SetEase (Ease.InSine).SetAutoKill (false).Pause();

			arrowShowTween.ForceInit ();
			arrow.color = Color.white;

			arrowHideTween.ForceInit ();
			arrow.color = transparentColor;

			Activate ();
		}
	}

	void SetItemSprite(Sprite sprite){
		itemImage.sprite = sprite;
	}

	/// <summary>
	/// Clearing isActive lets the hide tween's callback run Activate again. Touch stays off until
	/// the fade ends, and the cleared callback fields stop a stale chain step.
	/// </summary>
	public void Reset(){
		if (isLocked)
			return;
		
		isActive = false;
		isEnabled = false;

		isLastEnabledCellForTweenCallback = false;
		directionForTweenCallback = -1;
		nextCellForTweenCallback = null;

		touchable = false;
		itemHideTween.Restart ();
	}

	public void ShowArrow(int direction){
		if (isLocked)
			return;

		// Each direction index turns the arrow 60 degrees clockwise from a base of 60: direction 0
		// gives 60, 1 gives 0, 2 gives -60.
		arrow.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, direction * -60f + 60f));

		// Finishing a running hide first keeps the two fades from fighting over the arrow's alpha.
		if (arrowHideTween.IsPlaying ())
			arrowHideTween.Complete ();
		arrowShowTween.Restart ();
	}

	public void HideArrow(){
		if (isLocked)
			return;
		
		if (arrowShowTween.IsPlaying ())
			arrowShowTween.Complete ();
		// Restart would jump the arrow to the hide tween's recorded full alpha before fading it.
		// Skipping an already invisible arrow avoids that flash.
		if (arrow.color.a > 0f) {
			arrowHideTween.Restart ();
		}
	}

	void Activate(){
		if (isLocked || isActive)
			return;

		isActive = true;
		touchable = true;
	}

	public void Deactivate(){
		if (isLocked || !isActive)
			return;

		isActive = false;
		touchable = false;
	}

	/// <summary>
	/// Direction -2 marks an error cell (locked sprite, tinted), and its callback does nothing
	/// further. Direction -1 shows the start sprite and ends the chain at once. Direction 0 and
	/// above shows enabledSprite and queues nearCells[direction] if it is available; otherwise this
	/// cell is last. For example, enabling in direction 2 keeps walking nearCells[2], one
	/// 0.1-second fade at a time.
	/// </summary>
	public void Enable(int direction){
		if (isLocked || isEnabled)
			return;
		
		isEnabled = true;

		if (direction == -2) {
			directionForTweenCallback = direction;

			SetItemSprite (lockedSprite);
			itemImage.color = errorColor;

			itemShowTween.Restart ();


		} else if (direction == -1) {
			SetItemSprite (enabledStartSprite);
			itemShowTween.Restart ();

			isLastEnabledCellForTweenCallback = true;
			SFXManager.Inst.PlayCustomSound (enableCellSound);
		} else {
			SetItemSprite (enabledSprite);
			itemShowTween.Restart ();


			//next node
			Cell050 nextCell = nearCells [direction];
			if(nextCell != null && nextCell.IsAvailable){
				directionForTweenCallback = direction;
				nextCellForTweenCallback = nextCell;
			}
			else {
				isLastEnabledCellForTweenCallback = true;
			}
			SFXManager.Inst.PlayCustomSound (enableCellSound);
		}
	}

	/// <summary>
	/// Returns the neighbour's index in nearCells, or -1 when it is not a neighbour.
	/// </summary>
	public int GetDirection(Cell050 targetNearCell){
		for(int i = 0; i < nearCells.Length; i++){
			if (nearCells [i] == targetNearCell) {
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Only available neighbours become touchable and get an arrow pointing at them. When none is
	/// available, onPuzzleCheckAction is called instead.
	/// </summary>
	public void ActivateNearCells(){
		int count = 0;

		for(int i = 0; i < nearCells.Length; i++){
			Cell050 cell = nearCells[i];
			if (cell && cell.IsAvailable) {
				cell.Activate();
				cell.ShowArrow (i);
				count++;
			}
		}

		if (count == 0) {
			onPuzzleCheckAction ();
		}
	}

	public void DeactivateNearCells(){
		for(int i = 0; i < nearCells.Length; i++){
			Cell050 cell = nearCells[i];
			if (cell) {
				cell.Deactivate();
				cell.HideArrow();
			}
		}
	}

	/// <summary>
	/// Only cells that are neither locked nor already enabled pass the touch on.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData) {
		if (IsAvailable) {
			onSelectedAction (this);
		}
	}
}
