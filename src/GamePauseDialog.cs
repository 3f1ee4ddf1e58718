/*
 * Pause dialog that refreshes its audio settings panel each time it opens; continue, restart, skip
 * and exit each start the panel hiding before acting, while rate-us opens another dialog. Toggle
 * and CheckForHide act only when the shared dialog controller isn't sliding, so presses during an
 * animation are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

// Dialog for pause level game
public class GamePauseDialog : DialogBase {

	public AudioSettingsPanel audioSettingsPanel;

	#region Abstract methods
	public override string GetDialogName()
	{
		return "Dialog_GamePauseMenu";
	}
	#endregion

	#region Methods
	public override void Show(string dialogShowSource = null)
	{
		audioSettingsPanel.Refresh();
		base.Show(dialogShowSource);
	}

	/// <summary>
	/// Opens with source MenuButton when the panel is inactive; hides only if this dialog is the
	/// one shown; while another dialog is up it does nothing.
	/// </summary>
	private void Toggle()
	{
		if (!GameObjectSingleton<GUIManager>.Inst.controller.dialogController.IsAction)
		{
			if (!GameObjectSingleton<GUIManager>.Inst.controller.dialogController.IsEnabled)
			{
				Show("MenuButton");
			}
			else if (GameObjectSingleton<GUIManager>.Inst.controller.dialogController.IsEnabled && IsEnabled())
			{
				Hide();
			}
		}
	}

	public void CheckForHide()
	{
		if (!GameObjectSingleton<GUIManager>.Inst.controller.dialogController.IsAction
			&& GameObjectSingleton<GUIManager>.Inst.controller.dialogController.IsEnabled
			&& IsEnabled())
		{
			Hide();
		}
	}

	public void OnClickMenuButton()
	{
		Toggle();
	}

	public void OnClickContinueButton()
	{
		Hide();
	}

	// Restart button handler
	public void OnClickRestartButton()
	{
		Hide();
		GameObjectSingleton<LevelManager>.Inst.RestartLevel();
	}

	public void OnClickSkipButton()
	{
        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_LevelSkip", "src", GetDialogName(), "dialog_src", dialogShowSourceValue);
        Hide();
		GameObjectSingleton<LevelManager>.Inst.SkipLevel();
    }

	// Exit button handler
	public void OnClickExitButton () {
        Hide();
        GameObjectSingleton<GUIManager>.Inst.controller.gameScene.CloseGameScene(false);
	}

    public void OnClickRateUsButton() {
		GameObjectSingleton<DialogManager>.Inst.ShowRateUsDialog(GetDialogName());
	}
	#endregion
}
