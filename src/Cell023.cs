/*
 * Makes a tile that flips between on and off when tapped. A single reusable fade-in tween is
 * played forwards for on and backwards for off. On and Off do nothing when the tile is already in
 * that state. Only Toggle calls OnToggle, so code that sets tiles directly triggers no check.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Cell023 : Element,IPointerDownHandler
{
    public bool isEnabled;

    Tween onTween;

    public CallbackAction OnToggle;

    void Awake()
    {
        onTween = image.DOFade(1, 0.3f).SetEase(Ease.InSine).SetAutoKill(false).Pause();
    }

    public void Toggle()
    {
        if (isEnabled)
        {
            Off();
        }
        else
        {
            On();
        }
        OnToggle();
    }

    public void On()
    {
        if (isEnabled) return;
        isEnabled = true;
        onTween.Restart(true);
    }

    public void Off()
    {
        if (!isEnabled) return;
        isEnabled = false;
        onTween.PlayBackwards();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Toggle();
        SFXManager.Inst.PlayGameSimpleHit();
    }
}
