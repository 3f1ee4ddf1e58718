/*
 * Shared base for dialogs: each subclass supplies a name via GetDialogName, and the base handles
 * showing, hiding and logging of banner and social clicks. Show records where the dialog was
 * opened from, asks the shared dialog controller to animate its panel in, then activates this
 * dialog's own object. Hide only asks the controller to animate out; the dialog object stays
 * active until the controller's reset disables it on the next show. Every click handler logs an
 * event tagged with the dialog name and the recorded show source before opening a link.
 */
using UnityEngine;
using UnityEngine.UI;

// Base abstract class for all game dialogs
public abstract class DialogBase : MonoBehaviour
{
    /// <summary>
    /// Show source sent as the dialog_src analytics parameter; SetDialogShowSource keeps it
    /// non-null.
    /// </summary>
    protected string dialogShowSourceValue;
    
    #region Abstract methods
    public abstract string GetDialogName();
    #endregion

    #region Common methods
    public virtual void Show(string dialogShowSource = "null")
    {
        // Enable must run after ShowPanel, because ShowPanel disables every dialog the controller
        // holds; enabling first would leave this dialog hidden.
        SetDialogShowSource(dialogShowSource);
        GameObjectSingleton<GUIManager>.Inst.controller.dialogController.ShowPanel();
        Enable();
    }

    public virtual void Hide()
    {
        GameObjectSingleton<GUIManager>.Inst.controller.dialogController.HidePanel();
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public bool IsEnabled()
    {
        return gameObject.activeSelf;
    }

    public void SetDialogShowSource(string showSource)
    {
        // A null source is stored as the text "null", matching the default of Show; for example
        // GamePauseDialog.Show() passes null and later logs dialog_src as "null".
        if (showSource == null)
        {
            showSource = "null";
        }

        dialogShowSourceValue = showSource;
    }

    // Back button handler
    public void OnClickBackButton()
    {
        Hide();
    }

    #region Social actions
    public void OnClickD1Banner()
    {
        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Banner_D1", "src", GetDialogName(), "dialog_src", dialogShowSourceValue);
        Application.OpenURL(Const.URL_STORE_APP_D1);
    }

    public void OnClickD2Banner()
    {
        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Banner_D2", "src", GetDialogName(), "dialog_src", dialogShowSourceValue);
        Application.OpenURL(Const.URL_STORE_APP_D2);
    }

    public void OnClickD3Banner()
    {
        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Banner_D3", "src", GetDialogName(), "dialog_src", dialogShowSourceValue);
        Application.OpenURL(Const.URL_STORE_APP_D3);
    }

    public void OnClickD5Banner()
    {
        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Banner_D5", "src", GetDialogName(), "dialog_src", dialogShowSourceValue);
        Application.OpenURL(Const.URL_STORE_APP_D5);
    }

    // Social buttons handler
    public void OnClickFBButton()
    {
        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Social_FB", "src", GetDialogName(), "dialog_src", dialogShowSourceValue);
        Application.OpenURL("https://www.facebook.com/Norvaren/");
    }

    public void OnClickVKButton()
    {
        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Social_VK", "src", GetDialogName(), "dialog_src", dialogShowSourceValue);
        Application.OpenURL("http://vk.com/public00000000");
    }

    public void OnClickGPButton()
    {
        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Social_GP", "src", GetDialogName(), "dialog_src", dialogShowSourceValue);
        Application.OpenURL("https://plus.google.com/000000000000000000000");
    }

    public void OnClickTWButton()
    {
        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Social_TW", "src", GetDialogName(), "dialog_src", dialogShowSourceValue);
        Application.OpenURL("https://twitter.com/intent/user?user_id=0000000000");
    }
    #endregion
    #endregion
}
