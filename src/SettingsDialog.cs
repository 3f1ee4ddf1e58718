using UnityEngine;
using UnityEngine.UI;

// Default settings dialog
public class SettingsDialog : DialogBase {

	public Text soundValue;

	private const string yesSymbol = "✓";
	private const string noSymbol = "X";
	
	#region Abstract methods
	public override string GetDialogName()
	{
		return "Dialog_Settings";
	}
    #endregion

    #region Methods
    /// <summary>
    /// Label is set from the saved sound flag before showing so it is right on the first frame.
    /// </summary>
    public override void Show(string dialogShowSource = null)
    {
		soundValue.text = GameObjectSingleton<PrefsManager>.Inst.IsAudioEnabled() ? yesSymbol : noSymbol;

        base.Show(dialogShowSource);
	}

	// Sound button handler
    public void OnClickSoundButton () {
		// Reads the state before toggling; label and volume both use the inverse, so "✓" means
		// sound will now be on.
		bool soundState = GameObjectSingleton<PrefsManager>.Inst.IsAudioEnabled();

		soundValue.text = (!soundState) ? yesSymbol : noSymbol;
		if(!soundState) {
			GameObjectSingleton<AudioManager>.Inst.SetAudioVolume(true);
		}else {
			GameObjectSingleton<AudioManager>.Inst.SetAudioVolume(false);
		}
	}
    #endregion
}
