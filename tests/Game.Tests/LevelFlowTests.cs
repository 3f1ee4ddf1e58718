/*
 * Drives the shipped game flow through its menu, pause and dialog buttons: entering levels,
 * opening exits, moving on, restarting, skipping, and the ads shown along the way. Progress is
 * checked through PlayerPrefs keys, LevelManager and StagesManager states, and the current level
 * id. Ad behaviour is read from the Appodeal calls the game logs. StartAt writes the saved
 * progress and relaunches with the prefs kept, so the tests that use it begin with Play.NewRun.
 * Scene paths are built from the helpers below.
 */
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests
{
    /// <summary>
    /// Level containers live under Objects and dialogs under Dialogs; Pause is the toolbar button
    /// that opens the pause dialog.
    /// </summary>
    const string Objects = "CanvasGUI/GameScene/PanelLevels/Objects/", Dialogs = "CanvasGUI/DialogController/TweenContainer/Dialogs/",
        Pause = "CanvasGUI/GameScene/GUIPanel/Toolbar/MenuButton";

    /// <summary>
    /// Five levels to a stage: level 5 gives (4)/5 + 1 = 1, "Stage_01"; level 6 gives "Stage_02";
    /// level 50 gives "Stage_10".
    /// </summary>
    static string Stage(int level) => string.Format("Stage_{0:00}", (level - 1) / 5 + 1);
    /// <summary>
    /// Three-digit level container with a trailing slash: level 8 gives "Level_008/".
    /// </summary>
    static string Container(int level) => Objects + string.Format("Level_{0:000}/", level);
    static int Current => LevelManager.Inst.CurLevelController.levelId;
    /// <summary>
    /// The custom dialog's header, which tells the skip prompt and its two failure messages apart.
    /// </summary>
    static string Header => Play.Find<Text>(Dialogs + "CustomDialog/Header").text;

    /// <summary>Launches again with the given level open and saved as the one to continue, and enters it.</summary>
    static void StartAt(int level)
    {
        // Sets Level_002 to completed, the given level to open and continue_level to that level,
        // then relaunches keeping these prefs, so Continue enters that level.
        PlayerPrefs.SetInt("Level_002", (int)State.Completed);
        PlayerPrefs.SetInt(string.Format("Level_{0:000}", level), (int)State.Open);
        PlayerPrefs.SetInt("continue_level", level);
        Play.Launch(keepPrefs: true);
        Assert.True(Play.Do("tap CanvasGUI/MenuPanel/MainMenuScene/ContinueButton"));
    }

    static void OpenExitAndGoOn(int level)
    {
        // The exit is the stage's ExitTrigger; once it opens, a sibling named after the stage with
        // "_Exit" offers the NextButton.
        Assert.True(Play.Do("tap " + Container(level) + Stage(level) + "/ExitTrigger"));
        Assert.True(Play.Do("tap " + Container(level) + Stage(level) + "_Exit/NextButton"));
    }

    [Fact]
    public void LoadingALevelBuildsItUnderTheLevelPanel()
    {
        Play.Launch();
        Play.Do("tap CanvasGUI/MenuPanel/MainMenuScene/NewGameButton");
        // On a new game, level 1 is built under Stage_01 and its exit has no NextButton yet.
        Assert.NotNull(GameObject.Find(Container(1) + "Stage_01/Level_001"));
        Assert.False(GameObject.Find(Container(1) + "Stage_01_Exit/NextButton"));
        Assert.Equal("01", Play.Find<Text>("CanvasGUI/GameScene/GUIPanel/LevelNumber").text);
        // Entering a level saves it as the level to continue and starts the stage's background
        // clip on an SFX source.
        Assert.Equal(1, PlayerPrefs.GetInt("continue_level"));
        Assert.Contains(GameObject.Find("_SFXManager").GetComponents<AudioSource>(), a => a.isPlaying && a.clip && a.clip.name == "Stage_01_bg");
    }

    [Fact]
    public void TheExitCompletesTheLevelOpensTheNextLevelAndStageAndLeadsOn()
    {
        Play.NewRun();
        StartAt(5);
        var door = GameObject.Find(Container(5) + "Stage_01/Door1").transform;
        // Level 5 is the last of stage 1. Opening its exit saves it as completed, opens level 6
        // and opens stage 2; the door slides to x = -200.
        Assert.True(Play.Do("tap " + Container(5) + "Stage_01/ExitTrigger"));
        Assert.Equal((int)State.Completed, PlayerPrefs.GetInt("Level_005"));
        Assert.Equal(State.Open, LevelManager.Inst.GetLevel(6).state);
        Assert.Equal(State.Open, StagesManager.Inst.GetStage(2).state);
        Assert.Equal(-200f, door.localPosition.x, 2);
        // An open exit no longer takes taps.
        Assert.False(Play.Do("tap " + Container(5) + "Stage_01/ExitTrigger"));
        // Next enters level 6, removes level 5's container and builds level 6 under Stage_02.
        Assert.True(Play.Do("tap " + Container(5) + "Stage_01_Exit/NextButton"));
        Assert.Equal(6, Current);
        Assert.Null(GameObject.Find(Container(5)));
        Assert.NotNull(GameObject.Find(Container(6) + "Stage_02/Level_006"));
    }

    [Fact]
    public void TheKeyDroppedOnTheExitOpensIt()
    {
        Play.Launch();
        Play.Do("tap CanvasGUI/MenuPanel/MainMenuScene/NewGameButton");
        var level = GameObject.Find(Container(1) + "Stage_01/Level_001");
        InventoryItem key = null;
        Host.Build(() => key = GameSetup.Element<InventoryItem>(GameSetup.Node("Key", level.transform, typeof(Image))));
        // With a key set, tapping the exit leaves the level open. The key must be picked up and
        // dragged from slot 1 onto the exit, which completes the level and uses up the key.
        level.GetComponent<LevelController>().ExitSetKey(key);
        Play.Do("tap " + Container(1) + "Stage_01/ExitTrigger");
        Assert.Equal(State.Open, LevelManager.Inst.GetLevel(1).state);
        Play.Do("tap " + Container(1) + "Stage_01/Level_001/Key");
        Host.Wait(0.5f);
        Assert.True(Play.Do("drag CanvasGUI/GameScene/GUIPanel/Inventory/Slot1 " + Container(1) + "Stage_01/ExitTrigger"));
        Assert.Equal(State.Completed, LevelManager.Inst.GetLevel(1).state);
        Assert.False(InventoryManager.Inst.ContainsItem(key));
    }

    [Fact]
    public void InterstitialAfterLevel8RateUsAfterLevel10AndTheLastLevelClosesTheGame()
    {
        Play.NewRun();
        StartAt(8);
        OpenExitAndGoOn(8);
        // Leaving level 8 shows an interstitial, and the game goes on to level 9 after it is
        // closed.
        Assert.Contains("[Appodeal] onInterstitialClosed", Appodeal.Logged);
        Assert.Equal(9, Current);
        OpenExitAndGoOn(9);
        // No interstitial is shown from the close onward, through the exit of level 9.
        Assert.DoesNotContain("[Appodeal] show INTERSTITIAL -> True", Appodeal.Logged.Skip(Appodeal.Logged.IndexOf("[Appodeal] onInterstitialClosed")));
        OpenExitAndGoOn(10);
        Assert.Equal(11, Current);
        // Leaving level 10 opens the rate-us dialog.
        Assert.NotNull(GameObject.Find(Dialogs + "RateUsDialog"));

        // StartAt again without NewRun keeps the earlier prefs. Leaving level 50 returns to the
        // levels scene and again asks for a rating.
        StartAt(50);
        OpenExitAndGoOn(50);
        Assert.IsType<LevelsScene>(Managers.SceneManager.Inst.CurScene);
        Assert.NotNull(GameObject.Find(Dialogs + "RateUsDialog"));
    }

    [Fact]
    public void RestartReloadsTheLevelWithAnEmptyInventory()
    {
        Play.Launch();
        Play.Do("tap CanvasGUI/MenuPanel/MainMenuScene/NewGameButton");
        var level = GameObject.Find(Container(1) + "Stage_01/Level_001").transform;
        InventoryItem key = null;
        Host.Build(() => key = GameSetup.Element<InventoryItem>(GameSetup.Node("Key", level, typeof(Image))));
        Assert.True(Play.Do("tap " + Container(1) + "Stage_01/Level_001/Key"));
        Assert.True(InventoryManager.Inst.ContainsItem(key));
        Play.Do("tap " + Pause);
        Play.Do("tap " + Dialogs + "GamePauseDialog/RestartButton");
        Assert.Null(GameObject.Find(Container(1) + "Stage_01/Level_001/Key"));
        Assert.NotNull(GameObject.Find(Container(1) + "Stage_01/Level_001"));
        Assert.Equal(1, Current);
        Assert.True(GameObject.Find("CanvasGUI/GameScene/GUIPanel/Inventory").GetComponentsInChildren<InventorySlot>().All(s => s.IsFree));
    }

    [Fact]
    public void SkipGoesOnFreeOrThroughARewardedVideo()
    {
        Play.NewRun();
        StartAt(3);
        // Level 4 is already unlocked, so Skip moves on with no dialog.
        LevelManager.Inst.GetLevel(4).Unlock();
        Play.Do("tap " + Pause);
        Play.Do("tap " + Dialogs + "GamePauseDialog/SkipButton");
        Assert.Equal(4, Current);

        // With rewarded video unavailable, skipping from level 4 still goes straight to level 5.
        Appodeal.SetAvailable(Appodeal.REWARDED_VIDEO, false);
        Play.Do("tap " + Pause);
        Play.Do("tap " + Dialogs + "GamePauseDialog/SkipButton");
        Assert.Equal(5, Current);

        // From level 12, Skip opens the "Skip level" dialog. Button1 plays a rewarded video, and
        // only a finished video moves on.
        StartAt(12);
        Play.Do("tap " + Pause);
        Play.Do("tap " + Dialogs + "GamePauseDialog/SkipButton");
        Assert.Equal("Skip level", Header);
        Play.Do("tap " + Dialogs + "CustomDialog/Button1");
        Assert.Contains("[Appodeal] onRewardedVideoFinished", Appodeal.Logged);
        Assert.Equal(13, Current);

        // An unfinished video shows its own header and keeps the player on level 13.
        Appodeal.SetRewardedVideoFinishes(false);
        Play.Do("tap " + Pause);
        Play.Do("tap " + Dialogs + "GamePauseDialog/SkipButton");
        Play.Do("tap " + Dialogs + "CustomDialog/Button1");
        Assert.Equal("Video not finished", Header);
        Assert.Equal(13, Current);

        // Back closes the dialog. With no video available, Button1 shows "No video" and the level
        // stays the same.
        Play.Do("back");
        Appodeal.SetAvailable(Appodeal.REWARDED_VIDEO, false);
        Play.Do("tap " + Pause);
        Play.Do("tap " + Dialogs + "GamePauseDialog/SkipButton");
        Play.Do("tap " + Dialogs + "CustomDialog/Button1");
        Assert.Equal("No video", Header);
        Assert.Equal(13, Current);
    }

    [Fact]
    public void BannerShowsUnlessDisabledAndPromoBuildsServeOnlyRewardedVideo()
    {
        Play.Launch();
        // By default the SDK is set up for interstitial, banner and rewarded video, and a bottom
        // banner is shown.
        Assert.Contains("[Appodeal] initialize YOUR_APPODEAL_ANDROID_APP_KEY INTERSTITIAL|BANNER|REWARDED_VIDEO", Appodeal.Logged);
        Assert.Contains("[Appodeal] show BANNER_BOTTOM -> True", Appodeal.Logged);

        Play.NewRun();
        // disableBannerAds leaves the banner out of setup and never shows it. In the game scene
        // the ads panel then sits at y = -300.
        GameSetup.ConfigValues += config => config.disableBannerAds = true;
        Play.Launch(keepPrefs: true);
        Assert.Contains("[Appodeal] initialize YOUR_APPODEAL_ANDROID_APP_KEY INTERSTITIAL|REWARDED_VIDEO", Appodeal.Logged);
        Assert.DoesNotContain(Appodeal.Logged, l => l.StartsWith("[Appodeal] show BANNER"));
        Play.Do("tap CanvasGUI/MenuPanel/MainMenuScene/NewGameButton");
        Assert.Equal(-300f, ((RectTransform)GameObject.Find("CanvasGUI/AdsPanel").transform).anchoredPosition.y, 2);

        Play.NewRun();
        // A promo build sets up only rewarded video, so leaving level 8 shows no interstitial and
        // goes straight on.
        GameSetup.ConfigValues += config => config.buildForPromo = true;
        StartAt(8);
        Assert.Contains("[Appodeal] initialize YOUR_APPODEAL_ANDROID_APP_KEY REWARDED_VIDEO", Appodeal.Logged);
        OpenExitAndGoOn(8);
        Assert.DoesNotContain(Appodeal.Logged, l => l.StartsWith("[Appodeal] show INTERSTITIAL"));
        Assert.Equal(9, Current);
    }
}
