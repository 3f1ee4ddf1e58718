/*
 * Help dialog whose skip button logs the skip with the dialog's show source, starts hiding the
 * panel, then skips the level.
 */
using UnityEngine;
using UnityEngine.UI;

// Game help dialog
public class GameHelpDialog : DialogBase {

	#region Abstract methods
    public override string GetDialogName() {
		return "Dialog_GameHelp";
	}
	#endregion

    #region Methods
    // Skip button handler
    public void OnClickSkipButton () {
        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_LevelSkip", "src", GetDialogName(), "dialog_src", dialogShowSourceValue);
        Hide();
        GameObjectSingleton<LevelManager>.Inst.SkipLevel();
    }
    #endregion
}
