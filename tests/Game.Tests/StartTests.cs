/*
 * Checks the start-up path in four steps. A consent gate picks the next scene from a saved answer.
 * The loading screen brings in the main GUI and then removes itself. A booted main menu must be
 * touchable, with music playing and the expected analytics and crash-log entries. Saved level
 * progress must unlock the matching levels and stages at launch.
 */
using System.Linq;
using Fabric.Crashlytics;
using KHD;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void ConsentGateOpensGdprUntilAnswered()
    {
        Play.NewRun();
        // Both target scenes are registered with empty builders so the gate can switch to either
        // one. The active scene name then shows which one it chose.
        Host.RegisterScene("GDPR", () => { });
        Host.RegisterScene("AppodealDemo", () => { });
        Host.Build(() => new GameObject("Gate").AddComponent<loading>());
        Host.Frame();
        Assert.Equal("GDPR", SceneManager.GetActiveScene().name);

        // With result_gdpr saved as 1, a newly built gate skips the consent scene and goes to
        // AppodealDemo instead.
        PlayerPrefs.SetInt("result_gdpr", 1);
        Host.Build(() => new GameObject("Gate").AddComponent<loading>());
        Host.Frame();
        Assert.Equal("AppodealDemo", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LoadingScreenShowsLoadsTheMainSceneAndIsDestroyed()
    {
        Play.NewRun();
        GameSetup.Launch();
        Assert.NotNull(GameObject.Find("LoadingCanvas"));
        Assert.Null(GameObject.Find("CanvasGUI"));
        // Timing: one second after launch the main GUI exists while the loading canvas is still
        // up. Two seconds later the loading canvas is destroyed.
        Host.Wait(1f);
        Assert.NotNull(GameObject.Find("CanvasGUI"));
        Host.Wait(2f);
        Assert.Null(GameObject.Find("LoadingCanvas"));
    }

    [Fact]
    public void BootReachesATouchableMainMenuWithMusicAndAnalytics()
    {
        Play.Launch();
        Assert.IsType<MainMenuScene>(Managers.SceneManager.Inst.CurScene);
        Assert.True(Managers.SceneManager.Inst.CurScene.canvasGroup.blocksRaycasts);
        Assert.NotNull(GameObject.Find("_Instances").GetComponent<LevelManager>());
        var music = GameObject.Find("_SFXManager").GetComponents<AudioSource>().First(a => a.clip && a.clip.name == "bgMusic");
        Assert.True(music.isPlaying);
        // The third argument compares the music volume to three decimal places.
        Assert.Equal(0.5f, music.volume, 3);
        Assert.Contains("[Flurry] timed ActiveScene_Loading", FlurryAnalytics.Logged);
        Assert.Contains("[Flurry] end ActiveScene_Loading", FlurryAnalytics.Logged);
        Assert.Contains("[Crashlytics] key App_Status=Playing", Crashlytics.Logged);
        // Log.log, given only a format string with placeholders and no arguments, prints it with
        // the placeholders unchanged.
        Assert.Contains("{0} of {1}", Play.Printed(() => Log.log("{0} of {1}")));
    }

    [Fact]
    public void ProgressAtLaunchUnlocksTheLevelAndStageEarned()
    {
        Play.NewRun();
        // Only level 5 is saved as completed. At launch this opens level 6 and stage 2, while
        // level 7 and stage 3 stay locked. Level 1 stays open.
        PlayerPrefs.SetInt("Level_005", (int)State.Completed);
        Play.Launch(keepPrefs: true);
        Assert.Equal(State.Open, LevelManager.Inst.GetLevel(1).state);
        Assert.Equal(State.Open, LevelManager.Inst.GetLevel(6).state);
        Assert.Equal(State.Locked, LevelManager.Inst.GetLevel(7).state);
        Assert.Equal(State.Open, StagesManager.Inst.GetStage(1).state);
        Assert.Equal(State.Open, StagesManager.Inst.GetStage(2).state);
        Assert.Equal(State.Locked, StagesManager.Inst.GetStage(3).state);
    }
}
