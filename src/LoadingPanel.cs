/*
 * Fades a full-screen cover in and out through a CanvasGroup and runs one-shot callbacks when a
 * fade ends. Raycast blocking doubles as the shown flag: Show turns it on at once, and it turns
 * off only after the hide fade ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Image bgImage;
    public float bgTransparentAlpha;
    private CallbackAction onShowedAction;
    private CallbackAction onHidedAction;
    private Tween showTween;
    private Tween hideTween;

    public bool Touchable
    {
        get { return canvasGroup.blocksRaycasts; }
        set { canvasGroup.blocksRaycasts = value; }
    }
    public bool IsActive
    {
        get { return Touchable; }
    }

    public void Awake()
    {
        // ForceInit captures each tween's start alpha here: showTween starts from the alpha the
        // group has when Awake runs, and hideTween starts from 1. The group is then left
        // transparent.
        showTween = canvasGroup.DOFade(1.0f, 0.4f).SetEase(Ease.InSine).OnComplete(OnShowed).SetAutoKill(false).Pause();
        hideTween = canvasGroup.DOFade(0.0f, 0.4f).SetEase(Ease.InSine).OnComplete(OnHided).SetAutoKill(false).Pause();
        showTween.ForceInit();
        canvasGroup.alpha = 1.0f;
        hideTween.ForceInit();
        canvasGroup.alpha = 0.0f;
    }

    public void Show(bool isTransparentBg)
    {
        Show(null, isTransparentBg);
    }
    public void Show(CallbackAction onShowedAction = null, bool isTransparentBg = false)
    {
        // Callbacks pile up until the next fade ends, so several callers can wait on one show.
        if (onShowedAction != null) this.onShowedAction += onShowedAction;

        SetBgAlpha(isTransparentBg ? bgTransparentAlpha : 1f);

        // Completing the hide tween runs OnHided, which clears Touchable, and setting Touchable
        // afterwards keeps the panel blocking input.
        if (hideTween.IsPlaying())
        {
            hideTween.Complete();
        }
        if (IsActive)
        {
            Debug.LogWarning("[LoadingPanel] is already showed");
        }

        Touchable = true;
        showTween.Restart();
    }
    public void Hide(CallbackAction onHidedAction = null)
    {
        if (onHidedAction != null) this.onHidedAction += onHidedAction;

        if (showTween.IsPlaying())
        {
            showTween.Complete();
        }
        if (!IsActive)
        {
            Debug.LogWarning("[LoadingPanel] is already hided");
        }

        hideTween.Restart();
    }

    public void OnShowed()
    {
        if (onShowedAction != null)
        {
            // The field is cleared before the call, so a callback that calls Show again queues its
            // new callback for the next fade instead of losing it.
            CallbackAction action = onShowedAction;
            onShowedAction = null;
            action();
        }
    }
    public void OnHided()
    {
        if (onHidedAction != null)
        {
            CallbackAction action = onHidedAction;
            onHidedAction = null;
            action();
        }
        Touchable = false;
    }

    public void Splash(CallbackAction onHidedAction = null)
    {
        SetBgAlpha(1f);
        Touchable = true;
        Hide(onHidedAction);
    }

    private void SetBgAlpha(float alpha)
    {
        Color c = bgImage.color;
        c.a = alpha;
        bgImage.color = c;
    }
}
