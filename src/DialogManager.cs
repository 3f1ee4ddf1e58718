/*
 * Opens the game's dialogs, logging an analytics event for most of them, and builds one-off
 * messages on the single shared custom dialog. Every ShowDialog overload goes through
 * DialogBuilder. Its constructor clears that dialog, the chained calls apply the requested header,
 * text, buttons and callbacks, and Show displays it tagged with the current scene name. Because
 * every builder reuses the same dialog, starting a new one discards whatever an earlier builder
 * set up.
 */
using UnityEngine;

public class DialogManager : GameObjectSingleton<DialogManager> {
    /// <summary>
    /// Cached in Awake from GUIManager and used by the named Show methods. DialogBuilder looks the
    /// controller up again on its own.
    /// </summary>
    public DialogController dialogController;

    private void Awake() {
        dialogController = GUIManager.Inst.controller.dialogController;
    }
    
    public bool TryShowIOSNativeRateUsDialog(string src, bool showDefaultRateUsDialogOnError) {
        bool requestHasBeenSent = false;
        
        if(!requestHasBeenSent && showDefaultRateUsDialogOnError)
            ShowRateUsDialog(src);
        
        AnalyticsManager.Inst.LogEvent("Dialog_RateUs_IOSNative_Show", "src", src, "requestHasBeenSent", requestHasBeenSent.ToString());
        return requestHasBeenSent;
    }
    
    public void ShowRateUsDialog(string src) {
        AnalyticsManager.Inst.LogEvent("Dialog_RateUs_Show", "src", src);
        dialogController.rateUsDialog.Show(src);
    }
    
    public void ShowGameHelpDialog(string src) {
        AnalyticsManager.Inst.LogEvent("Dialog_GameHelp_Show", "src", src);
        dialogController.gameHelpDialog.Show(src);
    }
    
    public void ShowGamePauseDialog(string src) {
        AnalyticsManager.Inst.LogEvent("Dialog_GamePause_Show", "src", src);
        dialogController.gamePauseDialog.Show(src);
    }
    
    public void ShowMoreGamesDialog(string src) {
        AnalyticsManager.Inst.LogEvent("Dialog_MoreGames_Show", "src", src);
        dialogController.moreGamesDialog.Show(src);
    }
    
    /// <summary>
    /// Unlike the other named dialogs, settings and exit open without an analytics event.
    /// </summary>
    public void ShowSettingsDialog(string src) {
        dialogController.settingsDialog.Show(src);
    } 

    public void ShowExitDialog(string src) {
        dialogController.exitDialog.Show(src);
    }
    
    /// <summary>
    /// Shows a header-only message with a single button.
    /// </summary>
    public CustomDialog ShowDialog(string header) {
        return new DialogBuilder()
            .SetButtonsCount(1)
            .SetHeader(header)
            .Show();
    }
    
    public CustomDialog ShowDialog(string header, string desc) {
        return new DialogBuilder()
            .SetButtonsCount(1)
            .SetHeader(header)
            .SetDesc(desc)
            .Show();
    }
    
    /// <summary>
    /// Sets no button count, unlike the two overloads above.
    /// </summary>
    public CustomDialog ShowDialog(string header, string desc, CallbackAction button1Event) {
        return new DialogBuilder()
            .SetHeader(header)
            .SetDesc(desc)
            .AddButton1Event(button1Event)
            .Show();
    }
    
    /// <summary>
    /// Passes null texts, so both buttons keep whatever text the cleared dialog has and only the
    /// callbacks are attached.
    /// </summary>
    public CustomDialog ShowDialog(string header, string desc, CallbackAction button1Event, CallbackAction button2Event) {
        return ShowDialog(header, desc, null, button1Event, null, button2Event);
    }
  
    /// <summary>
    /// Each null argument is skipped, which leaves that part of the dialog as Clear left it.
    /// </summary>
    public CustomDialog ShowDialog(string header, string desc, string button1Text, CallbackAction button1Event, string button2Text=null, CallbackAction button2Event=null) {
        DialogBuilder dialogBuilder = new DialogBuilder().SetHeader(header).SetDesc(desc);

        if (button1Text != null) 
            dialogBuilder.SetButton1Text(button1Text);
        if (button1Event != null) 
            dialogBuilder.AddButton1Event(button1Event);
        if (button2Text != null) 
            dialogBuilder.SetButton2Text(button2Text);
        if (button2Event != null) 
            dialogBuilder.AddButton2Event(button2Event);
        
        return dialogBuilder.Show();
    }

    /// <summary>
    /// Fluent wrapper around the one shared CustomDialog. Each setter returns the builder so calls
    /// can chain, and nothing becomes visible until Show.
    /// </summary>
    public class DialogBuilder {
        private CustomDialog customDialog;

        /// <summary>
        /// Clearing here gives each builder a blank dialog. It also wipes any dialog currently
        /// being built or shown.
        /// </summary>
        public DialogBuilder() {
            customDialog = GUIManager.Inst.controller.dialogController.customDialog;
            customDialog.Clear();
        }

        public DialogBuilder SetHeader(string value) {
            customDialog.SetHeaderText(value);
            return this;
        }
        
        public DialogBuilder SetDesc(string value) {
            customDialog.SetDescText(value);
            return this;
        }
        
        public DialogBuilder SetButton1Text(string value) {
            customDialog.SetButton1Text(value);
            return this;
        }
        
        public DialogBuilder SetButton2Text(string value) {
            customDialog.SetButton2Text(value);
            return this;
        }
        
        public DialogBuilder SetButtonsCount(int count) {
            customDialog.SetButtonsCount(count);
            return this;
        }

        public DialogBuilder AddButton1Event(CallbackAction buttonEvent) {
            customDialog.AddButton1Event(buttonEvent);
            return this;
        }
        
        public DialogBuilder AddButton2Event(CallbackAction buttonEvent) {
            customDialog.AddButton2Event(buttonEvent);
            return this;
        }

        /// <summary>
        /// Activates the dialog controller's object first if needed, since the custom dialog is
        /// reached through it. The returned dialog is the same shared instance every builder uses.
        /// </summary>
        public CustomDialog Show() {
            if (!GUIManager.Inst.controller.dialogController.gameObject.activeSelf)
                GUIManager.Inst.controller.dialogController.gameObject.SetActive(true);

            string sceneName = Managers.SceneManager.Inst.CurScene.GetSceneName();
            customDialog.Show(sceneName);
            return customDialog;
        }
    }
}
