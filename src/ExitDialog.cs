/*
 * Exit dialog whose button records an App_Status analytics key of ExitAction and then quits the
 * application.
 */
using UnityEngine;
using UnityEngine.UI;

// Default game exit dialog
public class ExitDialog : DialogBase {

	#region Abstract methods
	public override string GetDialogName()
	{
		return "Dialog_Exit";
	}
	#endregion

    #region Methods
    // Exit button handler
    public void OnClickExitButton () {
        GameObjectSingleton<AnalyticsManager>.Inst.SetKey("App_Status", "ExitAction");
		Application.Quit ();
	}
    #endregion
}
