/*
 * Makes a pointer-driven on/off switch that cross-fades two child images. Awake builds one
 * reusable, paused fade-in tween per image. On and Off run one tween forward and the other
 * backwards, so only the current state's image stays visible.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Button023 : Element, IPointerDownHandler
{
    public bool isEnabled;
    public Element onElement;
    public Element offElement;

    Tween onElementTween;
    Tween offElementTween;

    public UnityEvent onEnableEvent;

    void Awake()
    {
        // Both images start hidden. Complete then shows only the image that matches the initial
        // isEnabled, with no animation.
        onElement.SetImageAlpha(0);
        offElement.SetImageAlpha(0);
        onElementTween = onElement.image.DOFade(1, 0.2f).SetEase(Ease.InSine).SetAutoKill(false).Pause();
        offElementTween = offElement.image.DOFade(1, 0.2f).SetEase(Ease.InSine).SetAutoKill(false).Pause();

        if(isEnabled)
        {
            onElementTween.Complete();
        }
        else
        {
            offElementTween.Complete();
        }
    }

    public void Toggle()
    {
        if(isEnabled)
        {
            Off();
        }
        else
        {
            On();
        }
    }

    public void On()
    {
        isEnabled = true;
        onElementTween.Restart(true);
        offElementTween.PlayBackwards();
        // The event fires only when the switch turns on. Off raises nothing.
        onEnableEvent.Invoke();
    }

    public void Off()
    {
        isEnabled = false;
        onElementTween.PlayBackwards();
        offElementTween.Restart(true);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Toggle();
    }
}
