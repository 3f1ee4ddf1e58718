/*
 * Drives the menu screens the way a player would, through Play: taps GameObjects by their
 * hierarchy path and presses back. It then asserts which scene SceneManager reports as current,
 * which level LevelManager opened, and which dialog is on screen. Tests that need saved progress
 * follow a fixed order: Play.NewRun, then PlayerPrefs writes, then Play.Launch(keepPrefs: true).
 * Launching without keepPrefs would lose the progress just written.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Hierarchy path prefixes for the three menu screens and the dialog container. Each ends in a
    /// slash so a child name can be appended directly, as in Menu + "ContinueButton".
    /// </summary>
    const string Menu = "CanvasGUI/MenuPanel/MainMenuScene/", Stages = "CanvasGUI/MenuPanel/StagesScene/",
        Levels = "CanvasGUI/MenuPanel/LevelsScene/", Dialogs = "CanvasGUI/DialogController/TweenContainer/Dialogs/";

    static Norvaren.Scene Current => Managers.SceneManager.Inst.CurScene;
    /// <summary>
    /// GameObject.Find returns only active objects, so a dialog counts as shown only while it is
    /// active under the Dialogs container.
    /// </summary>
    static bool Shown(string dialog) => GameObject.Find(Dialogs + dialog) != null;

    [Fact]
    public void PlayStartsANewGameOrContinuesTheSavedLevel()
    {
        Play.Launch();
        // A fresh run has no saved level, so the menu offers New Game and the Continue button is
        // not found.
        Assert.Null(GameObject.Find(Menu + "ContinueButton"));
        Assert.True(Play.Do("tap " + Menu + "NewGameButton"));
        Assert.IsType<GameScene>(Current);
        Assert.Equal(1, LevelManager.Inst.CurLevelController.levelId);

        // Progress is written between NewRun and a launch that keeps prefs. With level 2
        // completed, level 3 open and continue_level 3, the menu swaps New Game for Continue, and
        // Continue opens level 3.
        Play.NewRun();
        PlayerPrefs.SetInt("Level_002", (int)State.Completed);
        PlayerPrefs.SetInt("Level_003", (int)State.Open);
        PlayerPrefs.SetInt("continue_level", 3);
        Play.Launch(keepPrefs: true);
        Assert.Null(GameObject.Find(Menu + "NewGameButton"));
        Assert.True(Play.Do("tap " + Menu + "ContinueButton"));
        Assert.Equal(3, LevelManager.Inst.CurLevelController.levelId);
    }

    [Fact]
    public void StagesScreenFlipsPagesOpensAnOpenStageAndRefusesALockedOne()
    {
        Play.Launch();
        Play.Do("tap " + Menu + "LevelsButton");
        Assert.IsType<StagesScene>(Current);
        Play.Do("tap " + Stages + "NextPageButton");
        // blocksRaycasts marks the page that takes input: after Next, page 2 takes it and page 1
        // does not. After Prev, page 1 takes it again.
        Assert.True(Play.Find<CanvasGroup>(Stages + "Page2").blocksRaycasts);
        Assert.False(Play.Find<CanvasGroup>(Stages + "Page1").blocksRaycasts);
        Play.Do("tap " + Stages + "PrevPageButton");
        Assert.True(Play.Find<CanvasGroup>(Stages + "Page1").blocksRaycasts);

        // In a fresh run stage 2 is locked, so tapping it opens the custom dialog with the
        // "Chapter locked" header and the stages screen stays current.
        Play.Do("tap " + Stages + "Page1/Stage02");
        Assert.Equal("Chapter locked", Play.Find<Text>(Dialogs + "CustomDialog/Header").text);
        Assert.IsType<StagesScene>(Current);
        Play.Do("tap " + Dialogs + "CustomDialog/Button1");
        Assert.False(Shown("CustomDialog"));
        Play.Do("tap " + Stages + "Page1/Stage01");
        Assert.IsType<LevelsScene>(Current);
        Assert.Equal("01", Play.Find<Text>(Levels + "Level1/Id").text);
    }

    [Fact]
    public void LevelsScreenShowsProgressOpensOpenLevelsAndRefusesLockedOnes()
    {
        Play.NewRun();
        PlayerPrefs.SetInt("Level_001", (int)State.Completed);
        Play.Launch(keepPrefs: true);
        Play.Do("tap " + Menu + "LevelsButton");
        Play.Do("tap " + Stages + "Page1/Stage01");
        // The alpha of each level's Completed and Locked overlay images encodes its state. With
        // only level 1 completed, level 1 shows Completed, level 2 shows neither overlay because
        // it is open, and level 3 shows Locked.
        Assert.Equal(1f, Play.Find<Image>(Levels + "Level1/Completed").color.a);
        Assert.Equal(0f, Play.Find<Image>(Levels + "Level2/Locked").color.a);
        Assert.Equal(0f, Play.Find<Image>(Levels + "Level2/Completed").color.a);
        Assert.Equal(1f, Play.Find<Image>(Levels + "Level3/Locked").color.a);

        Play.Do("tap " + Levels + "Level3");
        Assert.Equal("Level locked", Play.Find<Text>(Dialogs + "CustomDialog/Header").text);
        // The back key closes the open dialog and leaves the levels screen in place.
        Play.Do("back");
        Assert.False(Shown("CustomDialog"));
        Play.Do("tap " + Levels + "Level2");
        Assert.IsType<GameScene>(Current);
        Assert.Equal(2, LevelManager.Inst.CurLevelController.levelId);
    }

    [Fact]
    public void BackKeyClosesDialogsStepsBackAndQuitsThroughTheExitDialog()
    {
        Play.Launch();
        Play.Do("tap " + Menu + "LevelsButton");
        Play.Do("tap " + Stages + "Page1/Stage01");
        Play.Do("back");
        Assert.IsType<StagesScene>(Current);
        Play.Do("tap " + Stages + "BackButton");
        Assert.IsType<MainMenuScene>(Current);
        Play.Do("tap " + Menu + "NewGameButton");
        // In the game, the first back opens the pause dialog and a second back closes it without
        // leaving the game scene.
        Play.Do("back");
        Assert.True(Shown("GamePauseDialog"));
        Play.Do("back");
        Assert.False(Shown("GamePauseDialog"));
        Assert.IsType<GameScene>(Current);

        // Back on the main menu does not quit at once: it opens the exit dialog. A quit is
        // requested only when ExitButton in that dialog is tapped.
        Play.Launch();
        Play.Do("back");
        Assert.True(Shown("ExitDialog"));
        Assert.False(Host.QuitRequested);
        Play.Do("tap " + Dialogs + "ExitDialog/ExitButton");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void LeavingTheGameShowsTheLevelsScreen()
    {
        Play.Launch();
        Play.Do("tap " + Menu + "NewGameButton");
        Play.Do("tap CanvasGUI/GameScene/GUIPanel/Toolbar/MenuButton");
        Play.Do("tap " + Dialogs + "GamePauseDialog/ExitButton");
        Assert.IsType<LevelsScene>(Current);
        // Assert.False on a GameObject uses Unity's implicit bool conversion, which is false when
        // Find returned null. The game GUI must be gone, and the levels screen must accept touches
        // again.
        Assert.False(GameObject.Find("CanvasGUI/GameScene"));
        Assert.True(Managers.SceneManager.Inst.CurScene.canvasGroup.blocksRaycasts);
    }
}
