/*
 * Two toggle buttons switch AudioManager's audio and music volume, and Refresh redraws both
 * buttons from the state the manager reports.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSettingsPanel : MonoBehaviour
{
    public GUIToggleButton audioVolumeButton;
    public GUIToggleButton musicVolumeButton;

    public Image musicButtonTouchImage;

    public void OnClickAudioButton(bool value)
    {
        GameObjectSingleton<AudioManager>.Inst.SetAudioVolume(value);

        // With audio off, the music button stops taking raycasts, so it can't be toggled.
        musicButtonTouchImage.raycastTarget = value;
        
        Refresh();
    }

    public void OnClickMusicButton(bool value)
    {
        GameObjectSingleton<AudioManager>.Inst.SetMusicVolume(value);
    }

    public void Refresh()
    {
        var audioState = GameObjectSingleton<AudioManager>.Inst.GetAudioVolume();
        var musicState = GameObjectSingleton<AudioManager>.Inst.GetMusicVolume();

        audioVolumeButton.SetState(audioState);
        // Music shows as on only when audio is also on. For example, audio false with music true
        // draws the music button as off.
        musicVolumeButton.SetState(audioState && musicState);
    }
}
