/*
 * Drives the game scene's show and hide cycle and the level transitions inside it. Showing
 * activates the object, shows the toolbar and the optional footer, swaps the menu music for the
 * stage sound, plays the panel scale tween and reports to the scene manager. Hiding runs the level
 * hide steps, restores the music and reports back, and OnSceneHided then deactivates the object.
 * Level restart and change reuse the same pairs: OnCallLevelHide and OnLevelHided, then
 * OnCallLevelShow and OnLevelShowed.
 */
using UnityEngine;
using Norvaren;
using DG.Tweening;

public class GameScene : Scene, IGameScene
{
    public LevelPanelController levelPanelController;
    public GameGUIPanel guiPanel;

    private Tween showTween;
    private Tween hideTween;
    private GUIController gui;

    public override string GetSceneName()
    {
        return "Scene_Game";
    }

    public void Awake()
    {
        gui = GameObjectSingleton<GUIManager>.Inst.controller;
        InitTweens();
    }

    private void InitTweens()
    {
        // Both tweens are built once, paused and not auto-killed, so Restart can replay them on
        // every show and hide. showTween uses From(), so it animates from 1.1 back to the scale
        // the panel had when Awake ran, while hideTween animates to 1.1.
        float time = 0.4f;
        float panelScale = 1.1f;
        showTween = DOTween.Sequence().Join(levelPanelController.transform.DOScale(panelScale, time).SetEase(Ease.OutSine).From()).SetAutoKill(false).Pause();
        hideTween = DOTween.Sequence().Join(levelPanelController.transform.DOScale(panelScale, time).SetEase(Ease.InSine)).SetAutoKill(false).Pause();
    }

    public override void OnCallShowScene()
    {
        // gui is set in Awake, and this covers a call that arrives before Awake has run.
        if(!gui) gui = GameObjectSingleton<GUIManager>.Inst.controller;
        gameObject.SetActive(true);
        guiPanel.toolbarPanel.Show();
        if (Config.DisableBannerAds)
        {
            gui.adsPanel.ShowFooter();
        }
        if (!gui.gameScene.guiPanel.gameObject.activeSelf) gui.gameScene.guiPanel.gameObject.SetActive(true);

        SFXManager.Inst.PauseBgMusic();
        SFXManager.Inst.PlayStageBg(GameObjectSingleton<LevelManager>.Inst.CurStageController.bgSound);

        // Completing a running hide tween first stops both tweens from driving the panel scale at
        // the same time.
        if (hideTween.IsPlaying())
        {
            hideTween.Complete();
        }
        showTween.Restart();

        OnCallLevelShow();
        GameObjectSingleton<Managers.SceneManager>.Inst.OnSceneShowed(typeof(GameScene));
    }
    public override void OnCallHideScene()
    {
        OnCallLevelHide();

        SFXManager.Inst.PauseStageBg();
        SFXManager.Inst.PlayBgMusic();
        GameObjectSingleton<Managers.SceneManager>.Inst.OnSceneHided(typeof(GameScene));
    }

    public override void OnSceneShowed()
    {
        gui.menuPanel.Hide();
        OnLevelShowed();
    }
    public override void OnSceneHided()
    {
        OnLevelHided();
        GameObjectSingleton<LevelManager>.Inst.OnGameSceneClosed();
        gameObject.SetActive(false);
    }

    public override void OnHardwareBackButtonPressed()
    {
        GameObjectSingleton<GUIManager>.Inst.controller.dialogController.gamePauseDialog.OnClickMenuButton();
    }

    public void OnCallLevelShow()
    {
        GameObjectSingleton<LevelManager>.Inst.UpdateLevelValues();
    }
    public void OnLevelShowed()
    {
        // Touchable is cleared in OnCallLevelHide and set again here, so input stays off from the
        // start of a hide until the end of the next show.
        Touchable = true;
        GameObjectSingleton<LevelManager>.Inst.OnLevelShowed();
    }
    public void OnCallLevelHide()
    {
        Touchable = false;
        gui.gameScene.guiPanel.keyboard.HideForced();
    }
    public void OnLevelHided()
    {
        GameObjectSingleton<InventoryManager>.Inst.Reset();
    }
    public void OnCallLevelRestart()
    {
        OnCallLevelHide();
        OnLevelHided();
    }
    public void OnLevelRestarted()
    {
        OnCallLevelShow();
        OnLevelShowed();
        SFXManager.Inst.PlayStageBg(GameObjectSingleton<LevelManager>.Inst.CurStageController.bgSound);
    }
    public void OnCallLevelChange()
    {
        OnCallLevelHide();
        OnLevelHided();
        SFXManager.Inst.PlayLevelChange();
    }
    public void OnLevelChanged()
    {
        OnCallLevelShow();
        OnLevelShowed();
        SFXManager.Inst.PlayStageBg(GameObjectSingleton<LevelManager>.Inst.CurStageController.bgSound);
    }

    public void CloseGameScene(bool showRateUsDialog)
    {
        // This runs as the loading panel's show callback, so the scene swap, the optional rate
        // dialog and the menu panel all happen behind the loading cover, which is then hidden.
        CallbackAction OnLoadingShowedAction = delegate ()
        {
            GameObjectSingleton<Managers.SceneManager>.Inst.ChangeScene(typeof(LevelsScene));
            if (showRateUsDialog)
            {
                GameObjectSingleton<DialogManager>.Inst.ShowRateUsDialog("Scene_Game_LastLevel");
            }
            gui.menuPanel.Show();
            gui.loadingPanel.Hide();
        };

        gui.gameScene.PlayHideTween();
        gui.loadingPanel.Show(OnLoadingShowedAction);
    }
    public void PlayHideTween()
    {
        guiPanel.toolbarPanel.Hide();
        if (Config.DisableBannerAds)
        {
            gui.adsPanel.HideFooter();
        }
        if (showTween.IsPlaying())
        {
            showTween.Complete();
        }
        hideTween.Restart();
    }
}
