/*
 * Slides a banner footer and a second footer up and down with DOTween. Initialize must run before
 * any Show or Hide call, because it builds the four paused tweens that those methods replay. When
 * Config.DisableBannerAds is set, the footer is snapped to its hidden position instead.
 */
using DG.Tweening;
using UnityEngine;

public class AdsPanel : MonoBehaviour
{
    public RectTransform mainFooter;
    public RectTransform secondFooter;
    private readonly float footerShowPos = -300f;
    private readonly float footerHidePos = -400f;
    private readonly float secondFooterShowPos = 96.75f;
    private readonly float secondFooterHidePos = 62f;

    private Tween showSecondTween;
    private Tween hideSecondTween;
    private Tween showTween;
    private Tween hideTween;

    public void Initialize()
    {
        // SetAutoKill(false) keeps each tween alive after it finishes, so Restart can replay it
        // any number of times.
        showSecondTween = secondFooter.DOLocalMoveY(secondFooterShowPos, 0.3f).SetEase(Ease.OutSine).SetAutoKill(false).Pause();
        hideSecondTween = secondFooter.DOLocalMoveY(secondFooterHidePos, 0.3f).SetEase(Ease.OutSine).SetAutoKill(false).Pause();
        showTween = transform.DOLocalMoveY(footerShowPos, 0.3f).SetEase(Ease.OutSine).SetAutoKill(false).Pause();
        hideTween = transform.DOLocalMoveY(footerHidePos, 0.3f).SetEase(Ease.OutSine).SetAutoKill(false).Pause();
        if (Config.DisableBannerAds)
        {
            ForceHideFooter();
        }
    }

    private void ForceHideFooter()
    {
        // Snaps instantly by setting anchoredPosition, not the local Y that the tweens move.
        transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, footerHidePos);
    }

    public void ShowSecondFooter()
    {
        showSecondTween.Restart(true, -1);
    }

    public void HideSecondFooter()
    {
        hideSecondTween.Restart(true, -1);
    }

    public void ShowFooter()
    {
        showTween.Restart(true, -1);
    }

    public void HideFooter()
    {
        hideTween.Restart(true, -1);
    }
}
