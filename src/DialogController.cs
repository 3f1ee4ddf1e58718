/*
 * Runs the shared panel that hosts every dialog: a slide and a background fade animate it in and
 * out, and only the dialog that called Show stays active inside it. Initialize must run first,
 * since it builds the four paused, reusable tweens that ShowPanel, HidePanel and IsAction use.
 * ShowPanel completes any running tween, positions the container for the current scene, disables
 * all seven dialogs and plays the show tweens, after which the caller enables its own dialog.
 * HidePanel plays the hide tweens, and the panel deactivates when the slide finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogController : MonoBehaviour
{
    public RectTransform tweenContainer;
    public RectTransform dialogContainer;
    public Image dialogBgTint;

	[Tooltip("For change dialog position when dialog showed in GameScene (for other GUI elements)")]
	public Vector2 dialogFromGameScenePos;
	/// <summary>
	/// Container position captured in Initialize and used for every scene other than GameScene.
	/// </summary>
	private Vector2 dialogBasePos;

    [Space(10)]
    public CustomDialog customDialog;
    public RateUsDialog rateUsDialog;
    public MoreGamesDialog moreGamesDialog;
    public SettingsDialog settingsDialog;
    public ExitDialog exitDialog;
    public GameHelpDialog gameHelpDialog;
    public GamePauseDialog gamePauseDialog;
    
    // Local variable cached Tween objects for reuse (not often created objects instead)
    private Tween showTween;
    private Tween hideTween;
    private Tween showBgTween;
    private Tween hideBgTween;

    public bool IsEnabled
    {
        get { return gameObject.activeSelf; }
    }
    
    public bool IsAction
    {
        // Only the slide tweens count; the background fades last the same 0.4 s and start together
        // with them.
        get { return showTween.IsPlaying() || hideTween.IsPlaying(); }
    }

    #region Methods
    public void Initialize()
    {
		dialogBasePos = dialogContainer.anchoredPosition;
        // Set up show/hide dialog tween objects
        showTween = tweenContainer.DOAnchorPos (new Vector2 (0, 600), 0.4f)
            .SetEase(Ease.OutBack)
            .SetAutoKill(false)
            .Pause()
            .From();
        // Slides out to (0, 600), the point the From show slide starts at, then deactivates the
        // panel; SetAutoKill(false) keeps all four tweens alive so Restart can replay them.
        hideTween = tweenContainer.DOAnchorPos (new Vector2 (0, 600), 0.4f)
            .SetEase(Ease.InQuad)
            .SetAutoKill(false)
            .Pause()
            .OnComplete(() => {
                gameObject.SetActive(false);
            });
        // Set up show/hide dialog background tween objects
        showBgTween = dialogBgTint.DOFade(0, 0.4f)
            .SetEase(Ease.OutSine)
            .SetAutoKill(false)
            .Pause()
            .From();
        // Fades the tint to alpha 0; the show fade is a From tween that returns it to the alpha it
        // had at Initialize.
        hideBgTween = dialogBgTint.DOFade(0, 0.4f)
            .SetEase(Ease.OutSine)
            .SetAutoKill(false)
            .Pause();
	}

    // Show any dialog
    public void ShowPanel ()
    {
        // Completing a running hide here fires its OnComplete and deactivates the panel, which is
        // reactivated further down.
        ResetTweens();
        // Position is reapplied on every show, so moving between GameScene and other scenes picks
        // the matching spot.
        if (GameObjectSingleton<Managers.SceneManager>.Inst.CurScene is GameScene) {
            dialogContainer.anchoredPosition = dialogFromGameScenePos;
        } else {
            dialogContainer.anchoredPosition = dialogBasePos;
        }
        if (IsAction)
		{
			return;
		}

        Reset();
        gameObject.SetActive(true);
        showTween.Restart();
        showBgTween.Restart();
    }

    // Hide any dialog
    public void HidePanel ()
    {
        ResetTweens();
        if (IsAction)
        {
            return;
        }

        hideTween.Restart();
        hideBgTween.Restart();
    }

    private void Reset()
    {
        if (customDialog.IsEnabled())
        {
            customDialog.Disable();
        }
        if (rateUsDialog.IsEnabled ())
        {
            rateUsDialog.Disable();
        }
        if(moreGamesDialog.IsEnabled())
        {
            moreGamesDialog.Disable();
        }
        if (settingsDialog.IsEnabled())
        {
            settingsDialog.Disable();
        }
        if (exitDialog.IsEnabled())
        {
            exitDialog.Disable();
        }
        if (gameHelpDialog.IsEnabled())
        {
            gameHelpDialog.Disable();
        }
        if (gamePauseDialog.IsEnabled())
        {
            gamePauseDialog.Disable();
        }
    }

    private void ResetTweens()
    {
        if (showTween.IsPlaying())
        {
            showTween.Complete();
        }
        if (hideTween.IsPlaying())
        {
            hideTween.Complete();
        }
        if (showBgTween.IsPlaying())
        {
            showBgTween.Complete();
        }
        if (hideBgTween.IsPlaying())
        {
            hideBgTween.Complete();
        }
    }
    #endregion
}
