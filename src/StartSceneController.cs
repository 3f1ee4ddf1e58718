/*
 * Boots the app from the start scene. Awake applies platform and debug settings and picks the
 * first screen: level editing, a debug level or the main menu. It then activates the panels and
 * dialogs, calls getInstance on each manager and starts audio. If a loading canvas was found,
 * Update spends three frames (nothing, then turning the dialogs off, then hiding the loading
 * screen); otherwise Start turns the dialogs off at once. Analytics receives the app status on
 * start, pause and quit.
 */
using System;
using Managers;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartSceneController : MonoBehaviour
{
    private GUIController gui;
    private LoadingScene loadingScene;
    private bool isTimerActive;
    private int frame;
        
    private void Awake()
    {
        gui = GUIManager.Inst.controller;

        // In the editor, an active develop panel switches on level edit mode. Analytics is
        // initialized and vSync turned off only in the editor.
        if (Const.IS_EDITOR)
        {
            if (gui.developPanel && gui.developPanel.gameObject.activeSelf)
            {
                Config.EditLevelMode = true;
                Log.tag("GameListenner", "Config.EditLevelMode: {0}", Config.EditLevelMode);
            }

            AnalyticsManager.Inst.Init();
            QualitySettings.vSyncCount = 0;
        }

        AnalyticsManager.Inst.EndLogEvent("ActiveScene_Loading");
        AnalyticsManager.Inst.SetKey("App_Status", "Playing");

        // Outside the editor, mobile screens are kept from sleeping and iOS targets 60 fps.
        if (!Const.IS_EDITOR)
        {
            if (Const.IS_MOBILE)
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }

            if (Const.IS_IOS)
            {
                Application.targetFrameRate = 60;
            }
        }

        GameManager.Inst.imageMaterialHack.UpdateMainImages();
        // The debug panel and its fps counter are shown only when Config.Debug is set.
        var isDebug = Config.Debug;
        gui.debugPanel.fpsCounter.SetActive(isDebug);
        gui.debugPanel.gameObject.SetActive(isDebug);

        DG.Tweening.DOTween.Init(logBehaviour: DG.Tweening.LogBehaviour.Verbose);

        // Edit mode takes priority over a debug level. The main menu and dialog Initialize calls
        // run only on the last path.
        if (Config.EditLevelMode)
        {
            EnableEditLevelMode();
        }
        else if (Config.Debug && Config.DebugLevel > 0)
        {
            Managers.SceneManager.Inst.ChangeToGameScene(Config.DebugLevel);
        }
        else
        {
            gui.mainMenu.Initialize();
            gui.dialogController.Initialize();
            Managers.SceneManager.Inst.ChangeScene(typeof(MainMenuScene));
        }

        loadingScene = GetLoadingScene();

        InitObjects();
        AudioManager.Inst.UpdateVolumeFromPrefs();
        SFXManager.Inst.PlayBgMusic();
    }

    /// <summary>
    /// Start runs after Awake, so loadingScene is already known here.
    /// </summary>
    public void Start()
    {
        if (loadingScene)
        {
            this.isTimerActive = true;
        }
        else
        {
            DisableRequiredObjects();
        }
    }

    /// <summary>
    /// Does nothing if the game scene is already active. Otherwise it swaps the menu for the game
    /// scene, enables touch and the toolbar, and shows the id of the LevelController found under
    /// PanelLevels.
    /// </summary>
    private void EnableEditLevelMode()
    {
        if (!gui.gameScene.gameObject.activeSelf)
        {
            gui.menuPanel.gameObject.SetActive(false);
            gui.gameScene.gameObject.SetActive(true);

            gui.gameScene.Touchable = true;
            gui.gameScene.guiPanel.toolbarPanel.Show();

            var levelController = GameObject.Find("PanelLevels").GetComponentInChildren<LevelController>();
            gui.gameScene.guiPanel.SetLevelNumber(levelController.levelId.ToString());
        }
    }

    private LoadingScene GetLoadingScene()
    {
        // GameObject.Find returns only active objects. The LoadingScene is read from the canvas's
        // first child, and a missing canvas yields null.
        var loadingCanvas = GameObject.Find("LoadingCanvas");
        if (loadingCanvas)
        {
            return loadingCanvas.transform.GetChild(0).GetComponent<LoadingScene>();
        }
        return null;
    }

    /// <summary>
    /// Activating each panel and dialog lets Unity run Awake and OnEnable on their components.
    /// DisableRequiredObjects later turns only the dialogs off, so the loading panel, stages and
    /// levels stay on.
    /// </summary>
    private void InitObjects()
    {
        if (!gui.loadingPanel.gameObject.activeSelf) { gui.loadingPanel.gameObject.SetActive(true); }
        if (!gui.stages.gameObject.activeSelf) { gui.stages.gameObject.SetActive(true); }
        if (!gui.levels.gameObject.activeSelf) { gui.levels.gameObject.SetActive(true); }
        if (!gui.dialogController.gameObject.activeSelf) { gui.dialogController.gameObject.SetActive(true); }

        if (!gui.dialogController.customDialog.gameObject.activeSelf) { gui.dialogController.customDialog.gameObject.SetActive(true); }
        if (!gui.dialogController.rateUsDialog.gameObject.activeSelf) { gui.dialogController.rateUsDialog.gameObject.SetActive(true); }
        if (!gui.dialogController.moreGamesDialog.gameObject.activeSelf) { gui.dialogController.moreGamesDialog.gameObject.SetActive(true); }

        if (!gui.dialogController.settingsDialog.gameObject.activeSelf) { gui.dialogController.settingsDialog.gameObject.SetActive(true); }
        if (!gui.dialogController.exitDialog.gameObject.activeSelf) { gui.dialogController.exitDialog.gameObject.SetActive(true); }

        if (!gui.dialogController.gameHelpDialog.gameObject.activeSelf) { gui.dialogController.gameHelpDialog.gameObject.SetActive(true); }
        if (!gui.dialogController.gamePauseDialog.gameObject.activeSelf) { gui.dialogController.gamePauseDialog.gameObject.SetActive(true); }

        // Each getInstance result is discarded.
        Config.getInstance();

        AdsManager.getInstance();
        AudioManager.getInstance();
        DialogManager.getInstance();
        ExtraManager.getInstance();
        GameManager.getInstance();
        GUIManager.getInstance();
        InventoryManager.getInstance();
        LevelManager.getInstance();
        Norvaren.Localization.LocalizationManager.getInstance();
        LogManager.getInstance();
        PrefsManager.getInstance();
        Managers.SceneManager.getInstance();
        SFXManager.getInstance();
        StagesManager.getInstance();

        gui.adsPanel.Initialize();
    }

    private void DisableRequiredObjects()
    {
        gui.dialogController.gameObject.SetActive(false);

        gui.dialogController.customDialog.gameObject.SetActive(false);
        gui.dialogController.rateUsDialog.gameObject.SetActive(false);
        gui.dialogController.moreGamesDialog.gameObject.SetActive(false);

        gui.dialogController.settingsDialog.gameObject.SetActive(false);
        gui.dialogController.exitDialog.gameObject.SetActive(false);

        gui.dialogController.gameHelpDialog.gameObject.SetActive(false);
        gui.dialogController.gamePauseDialog.gameObject.SetActive(false);
    }

    private void HideLoadingScene()
    {
        loadingScene.Hide();
    }

    private void Update()
    {
        // frame counts Update calls after the timer is armed. Call 0 does nothing, call 1 turns
        // the dialogs off, and call 2 hides the loading screen and disarms the timer. Once frame
        // reaches 3, this block never runs again.
        if (isTimerActive && frame < 3)
        {
            if (frame == 1)
            {
                DisableRequiredObjects();
            }
            else if (frame == 2)
            {
                HideLoadingScene();
                isTimerActive = false;
            }
            frame++;
        }
    }

    private void OnApplicationPause(bool pause)
    {
        try
        {
            // Any exception from analytics is caught and only logged.
            AnalyticsManager.Inst.SetKey("App_Status", pause ? "Paused" : "Playing");
        }
        catch
        {
            Debug.Log("Catch Exception OnApplicationPause - paused: " + pause);
        }
    }

    private void OnApplicationQuit()
    {
        //Catch Exception OnApplicationQuit - UnityException: get_m_nativeInternalReference can only be called from the main thread.
        try
        {
            AnalyticsManager.Inst.SetKey("App_Status", "OnQuit");
        }
        catch
        {
            Debug.Log("Catch Exception OnApplicationQuit");
        }
    }
}
