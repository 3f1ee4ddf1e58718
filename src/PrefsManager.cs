/*
 * Stores progress and settings in Unity PlayerPrefs and saves to disk immediately after every
 * change. Stage and level states are keyed by each object's name and stored as the State's integer
 * value.
 */
using UnityEngine;

public class PrefsManager : GameObjectSingleton<PrefsManager> {
    /// <summary>
    /// These setting keys are fixed, while state keys come from stage and level names, so those
    /// names must differ from these keys.
    /// </summary>
    private const string KEY_CONTINUE_LEVEL = "continue_level";
    private const string KEY_AUDIO_VOLUME = "s_audio";
    private const string KEY_AUDIO_MUSIC = "s_music";
    private const string KEY_LANG = "s_lang";
    
    public void Save() {
        PlayerPrefs.Save();
    }
    
    public State GetStageState(Stage stage) {
        int state = PlayerPrefs.GetInt(stage.name, 0);
        // A missing key reads as 0, which maps to Locked. Any other stored number is cast to State
        // without a range check.
        if(state == 0) {
            return State.Locked;
        }
        return (State)state;
    }
    
    public void SetStageState(Stage stage, State state) {
        PlayerPrefs.SetInt(stage.name, (int)state);
        Save();
    }
    
    public State GetLevelState(Level level) {
        int state = PlayerPrefs.GetInt(level.name, 0);
        if(state == 0) {
            return State.Locked;
        }
        return (State)state;
    }
    
    public void SetLevelState(Level level, State state) {
        PlayerPrefs.SetInt(level.name, (int)state);
        Save();
    }
    
    /// <summary>
    /// Defaults to level 1 when nothing has been saved.
    /// </summary>
    public int GetContinueLevelId() {
        return PlayerPrefs.GetInt(KEY_CONTINUE_LEVEL, 1);
    }
    
    public void SetContinueLevelId(int id) {
        PlayerPrefs.SetInt(KEY_CONTINUE_LEVEL, id);
        Save();
    }

    /// <summary>
    /// Audio and music default to enabled and are stored as 1 or 0. Any stored value other than 1
    /// reads as disabled.
    /// </summary>
    public bool IsAudioEnabled() {
        return PlayerPrefs.GetInt(KEY_AUDIO_VOLUME, 1) == 1;
    }
    
    public void SetAudioVolume(bool value) {
        PlayerPrefs.SetInt(KEY_AUDIO_VOLUME, value ? 1 : 0);
        Save();
    }
    
    public bool IsMusicEnabled() {
        return PlayerPrefs.GetInt(KEY_AUDIO_MUSIC, 1) == 1;
    }
    
    public void SetMusicVolume(bool value) {
        PlayerPrefs.SetInt(KEY_AUDIO_MUSIC, value ? 1 : 0);
        Save();
    }
    
    /// <summary>
    /// Stored as the enum's integer. The caller's default applies only when no language has been
    /// saved.
    /// </summary>
    public SystemLanguage GetLanguage(SystemLanguage defaultLanguage) {
        return (SystemLanguage)PlayerPrefs.GetInt(KEY_LANG, (int)defaultLanguage);
    }
    
    public void SetLanguage(SystemLanguage language) {
        PlayerPrefs.SetInt(KEY_LANG, (int)language);
        Save();
    }
}
