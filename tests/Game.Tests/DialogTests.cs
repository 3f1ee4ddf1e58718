/*
 * Runs the game through the Play and Host test helpers to check the settings, localization and
 * dialog flows end to end. Each test launches the game and drives it with Play.Do commands, such
 * as taps on hierarchy paths and back. It then asserts on UI texts, audio volumes, saved prefs,
 * opened URLs and logged analytics events. Relaunching with keepPrefs: true is how the tests check
 * that a choice outlives a restart. Shown and Music read live scene objects, so they only work
 * after a launch.
 */
using System.Linq;
using KHD;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogTests
{
    /// <summary>
    /// Hierarchy path prefixes for the main menu and for the dialogs, each of which sits under
    /// Dialogs while it is shown.
    /// </summary>
    const string Menu = "CanvasGUI/MenuPanel/MainMenuScene/", Dialogs = "CanvasGUI/DialogController/TweenContainer/Dialogs/";

    static bool Shown(string dialog) => GameObject.Find(Dialogs + dialog) != null;
    /// <summary>
    /// The music is the AudioSource on _SFXManager whose clip is named bgMusic; First throws if
    /// there is none, which fails the test.
    /// </summary>
    static AudioSource Music => GameObject.Find("_SFXManager").GetComponents<AudioSource>().First(a => a.clip && a.clip.name == "bgMusic");

    [Fact]
    public void SoundAndMusicTogglesChangeVolumeAreSavedAndRestored()
    {
        Play.Launch();
        Play.Do("tap CanvasGUI/MenuPanel/SettingsButton");
        Assert.Equal("✓", Play.Find<Text>(Dialogs + "SettingsDialog/SoundButton/Value").text);
        Play.Do("tap " + Dialogs + "SettingsDialog/SoundButton");
        Assert.Equal("X", Play.Find<Text>(Dialogs + "SettingsDialog/SoundButton/Value").text);
        Assert.Equal(0f, AudioListener.volume);
        // Muting is also stored: s_audio is expected to be 0, and the default of 1 makes a missing
        // key fail the check.
        Assert.Equal(0, PlayerPrefs.GetInt("s_audio", 1));
        Play.Do("tap " + Dialogs + "SettingsDialog/SoundButton");
        Assert.Equal(1f, AudioListener.volume);
        Play.Do("back");

        Play.Do("tap " + Menu + "AudioSettingsPanel/SoundButton");
        Assert.Equal(0f, AudioListener.volume);
        // While sound is off, Do is expected to report the music toggle tap as not taken; once
        // sound is back on, the same tap goes through and mutes the music.
        Assert.False(Play.Do("tap " + Menu + "AudioSettingsPanel/MusicButton"));
        Play.Do("tap " + Menu + "AudioSettingsPanel/SoundButton");
        Assert.True(Play.Do("tap " + Menu + "AudioSettingsPanel/MusicButton"));
        Assert.Equal(0f, Music.volume);
        // Sound is muted again so that both sound and music are off when the game restarts.
        Play.Do("tap " + Menu + "AudioSettingsPanel/SoundButton");

        Play.Launch(keepPrefs: true);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0f, Music.volume);
        Assert.False(Play.Find<GUIToggleButton>(Menu + "AudioSettingsPanel/SoundButton").state);
        Assert.False(Play.Find<GUIToggleButton>(Menu + "AudioSettingsPanel/MusicButton").state);
    }

    [Fact]
    public void LanguageChangesEveryTextIsSavedAndFollowsTheDevice()
    {
        Play.NewRun();
        Application.systemLanguage = SystemLanguage.Russian;
        // After NewRun, with the device language set to Russian, the menu is expected to open in
        // Russian.
        Play.Launch(keepPrefs: true);
        Assert.Equal("Новая игра", Play.Find<Text>(Menu + "NewGameButton/Label").text);

        Play.Launch();
        Assert.Equal("New game", Play.Find<Text>(Menu + "NewGameButton/Label").text);
        Play.Do("tap CanvasGUI/MenuPanel/SettingsButton");
        Play.Do("tap " + Dialogs + "SettingsDialog/LanguagePanel/RuButton");
        Assert.Equal("Язык", Play.Find<Text>(Dialogs + "SettingsDialog/LanguagePanel/Label").text);
        Assert.Equal("Новая игра", Play.Find<Text>(Menu + "NewGameButton/Label").text);
        Assert.Equal("Дом", Play.Find<Text>("CanvasGUI/MenuPanel/StagesScene/Page1/Stage01/Name").text.Split('\n').Last());

        Play.Launch(keepPrefs: true);
        Assert.Equal("Новая игра", Play.Find<Text>(Menu + "NewGameButton/Label").text);
        // An id with no entry is expected to show as the id itself, while a known key is
        // translated into the saved language.
        DialogManager.Inst.ShowDialog("no_such_id", "label_ok");
        Assert.Equal("no_such_id", Play.Find<Text>(Dialogs + "CustomDialog/Header").text);
        Assert.Equal("ОК", Play.Find<Text>(Dialogs + "CustomDialog/Desc").text);

        // An empty cell shows its own row's English text.
        var data = JsonUtility.FromJson<Norvaren.Localization.LocalizationDataSerizlizable>(
            "{\"data\":[{\"key\":\"\",\"value\":[\"en\",\"ru\"]},{\"key\":\"id\",\"value\":[\"English\",\"Русский\"]},{\"key\":\"ok\",\"value\":[\"OK\",\"\"]}]}");
        Assert.Equal("OK", data.GetLocaliztionData()["ru"]["ok"]);
    }

    [Fact]
    public void RateUsMoreGamesBannersAndSocialOpenTheirUrls()
    {
        Play.Launch();
        Play.Do("tap " + Menu + "RateUsButton");
        Play.Do("tap " + Dialogs + "RateUsDialog/YesButton");
        Assert.Equal(Const.URL_STORE_APP, Application.LastOpenedURL);
        Assert.Contains(FlurryAnalytics.Logged, l => l.Contains("Clk_Button_RateUs"));

        Play.Do("tap CanvasGUI/MenuPanel/SettingsButton");
        Play.Do("tap " + Dialogs + "SettingsDialog/FBButton");
        Assert.Equal("https://www.facebook.com/Norvaren/", Application.LastOpenedURL);

        Play.Do("back");
        Play.Do("tap " + Menu + "LevelsButton");
        // Stage03 is expected to open the custom dialog, whose MoreGamesButton replaces it with
        // the more-games dialog.
        Play.Do("tap CanvasGUI/MenuPanel/StagesScene/Page1/Stage03");
        Play.Do("tap " + Dialogs + "CustomDialog/MoreGamesButton");
        Assert.True(Shown("MoreGamesDialog"));
        Assert.False(Shown("CustomDialog"));
        Play.Do("tap " + Dialogs + "MoreGamesDialog/BannerD2");
        Assert.Equal(Const.URL_STORE_APP_D2, Application.LastOpenedURL);
        Assert.Contains(FlurryAnalytics.Logged, l => l.Contains("Clk_Banner_D2"));
        Play.Do("back");
        Play.Do("tap CanvasGUI/MenuPanel/StagesScene/BannerD5");
        Assert.Equal(Const.URL_STORE_APP_D5, Application.LastOpenedURL);
    }

    [Fact]
    public void PauseHelpAndCustomDialogsRunTheirButtons()
    {
        Play.Launch();
        int button2 = 0;
        // The fourth argument is the second button's action; the counter checks that it runs
        // exactly once for one tap.
        DialogManager.Inst.ShowDialog("dialog_exit_head", "dialog_exit_desc", null, () => button2++);
        Host.Wait(1f);
        Assert.Equal("Do you really want to quit?", Play.Find<Text>(Dialogs + "CustomDialog/Desc").text);
        Play.Do("tap " + Dialogs + "CustomDialog/Button2");
        Assert.Equal(1, button2);
        Assert.False(Shown("CustomDialog"));

        Play.Do("tap " + Menu + "NewGameButton");
        Play.Do("tap CanvasGUI/GameScene/GUIPanel/Toolbar/MenuButton");
        Play.Do("tap " + Dialogs + "GamePauseDialog/ContinueButton");
        Assert.False(Shown("GamePauseDialog"));
        // Pause is opened again because the continue tap closed it.
        Play.Do("tap CanvasGUI/GameScene/GUIPanel/Toolbar/MenuButton");
        Play.Do("tap " + Dialogs + "GamePauseDialog/RateUsButton");
        Assert.True(Shown("RateUsDialog"));
        Assert.False(Shown("GamePauseDialog"));
        Play.Do("back");
        Play.Do("tap CanvasGUI/GameScene/GUIPanel/Toolbar/HelpButton");
        Play.Do("tap " + Dialogs + "GameHelpDialog/SkipButton");
        Assert.Equal("Skip level", Play.Find<Text>(Dialogs + "CustomDialog/Header").text);
    }
}
