/*
 * Rate-us dialog whose yes button logs two analytics events, one named from the dialog and one
 * shared click event, then opens the app's store page on Android or the store's write-review page
 * on iOS; on other platforms it only writes a debug message.
 */
using UnityEngine;
using UnityEngine.UI;

// Default rate us dialog
public class RateUsDialog : DialogBase {

	public override string GetDialogName()
	{
		return "Dialog_RateUs";
	}

    #region Methods
    // Yes button handler
    public void OnClickYesButton () {
        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent(GetDialogName() + "_ButtonYes", "dialog_src", dialogShowSourceValue);
        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Button_RateUs", "src", GetDialogName(), "dialog_src", dialogShowSourceValue);

		// Open app in store for review
		if(Const.IS_ANDROID)
		{
			Application.OpenURL(Const.URL_STORE_APP);
		}
		else if(Const.IS_IOS)
		{
            // Directly write review
            Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID?action=write-review");
        }
        else
		{
			Debug.Log ("Desktop: Open URL for RateUs action");
		}
	}
    #endregion
}
