/*
 * Turns sound and music on or off and saves each choice through PrefsManager. Sound uses Unity's
 * global AudioListener volume, and music uses SFXManager's background volume.
 */
using UnityEngine;

public class AudioManager : GameObjectSingleton<AudioManager> {
    public void SetAudioVolume(bool value) {
        AudioListener.volume = value ? 1: 0;
        PrefsManager.Inst.SetAudioVolume(value);
    }

    public void SetMusicVolume(bool value) {
        SFXManager.Inst.SetBgVolume(value ? 1 : 0);
        PrefsManager.Inst.SetMusicVolume(value);
    }

    public bool GetAudioVolume() {
        return PrefsManager.Inst.IsAudioEnabled();
    }

    public bool GetMusicVolume() {
        return PrefsManager.Inst.IsMusicEnabled();
    }

    /// <summary>
    /// Restores only the music volume from prefs and leaves the global listener volume unchanged.
    /// </summary>
    public void UpdateVolumeFromPrefs() {            
        SFXManager.Inst.SetBgVolume(PrefsManager.Inst.IsMusicEnabled() ? 1 : 0);
    }
}
