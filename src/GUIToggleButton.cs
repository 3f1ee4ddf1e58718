/*
 * Two-state button that swaps its image between on and off sprites, optionally resizing to the
 * sprite's native size. A press flips the state, fires the event for the new state, plays an
 * optional scale bounce and the click sound. SetState changes state and graphic without firing
 * either event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

// Button for toggle two states (e.g. ON and OFF states for Settings)
public class GUIToggleButton : MonoBehaviour, IPointerDownHandler {

	public bool state;
	public bool setNativeSize;
	public Image image;
	public Sprite onSprite;
	public Sprite offSprite;

	[Space]
	public bool isTweening = false;
	public UnityEvent onEnableClick;
	public UnityEvent onDisableClick;

	private Tween tween;

	private void Awake()
	{
		if(isTweening)
		{
            // Scales to 1.15 over 0.05 s and yoyos back, about 0.1 s in all; ForceInit fixes the
            // start scale now so each Restart bounces from it.
            tween = ((RectTransform)transform).DOScale(new Vector3(1.15f, 1.15f, 1f), 0.05f)
                .SetEase(Ease.OutSine)
                .SetLoops(2, LoopType.Yoyo)
                .SetAutoKill(false)
                .Pause();
            tween.ForceInit();
        }
    }

    public void Toggle()
    {
        SetState(!state);
    }

    public void SetState(bool targetState)
    {
        state = targetState;
        RefreshGraphic();
    }

	private void RefreshGraphic()
	{
		image.sprite = state ? onSprite : offSprite;

		if(setNativeSize)
		{
			image.SetNativeSize();
		}
	}

	#region IPointerDownHandler implementation
	// Toggle method
	public void OnPointerDown (PointerEventData eventData) {
        Toggle();

        // State is already flipped: a press on an off button turns it on and invokes
        // onEnableClick.
        if (state) {
			onEnableClick.Invoke ();
		} else {
			onDisableClick.Invoke();
		}

		if (isTweening) {
			tween.Restart();
		}

		SFXManager.Inst.PlayGUIClick();
	}
	#endregion
}
