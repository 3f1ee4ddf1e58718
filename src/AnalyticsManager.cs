/*
 * Sends gameplay and error events to Flurry, level progress to Fabric Answers, and custom keys and
 * exceptions to Crashlytics, all through one lazily created singleton. Init must run first,
 * because it starts the Flurry session and creates the dictionary that every parameterised call
 * reuses. Parameterised events take a flat array of alternating keys and values, and
 * paramsArrayToDictionary pairs them into that shared dictionary before it goes to Flurry.
 */
using System;
using System.Collections.Generic;
using Fabric.Answers;
using Fabric.Crashlytics;
using KHD;
using UnityEngine;

public class AnalyticsManager : GameObjectSingleton<AnalyticsManager> {
    /// <summary>
    /// One dictionary is reused by every parameterised call. It is cleared and refilled each time,
    /// so its contents hold only until the next parameterised event.
    /// </summary>
    private Dictionary<string, string> dict;
    private bool isInit;

    /// <summary>
    /// Runs once, and later calls do nothing. The dictionary is created after InitFlurry. The start
    /// event uses the parameterless overload and the error path goes through LogError, so neither
    /// needs it yet.
    /// </summary>
    public void Init() {
        if (!isInit) {
            isInit = true;
            InitFlurry();
            dict = new Dictionary<string, string>(2);
        }
    }

    private void InitFlurry() {
        if (Const.IS_DESKTOP) {
            Debug.Log("Flurry is disabled for desktop");
            return;
        }

        try {
            // This line is reached only off desktop, so replication is always switched on here.
            FlurryAnalytics.Instance.replicateDataToUnityAnalytics = !Const.IS_DESKTOP;
            FlurryAnalytics.Instance.StartSession("YOUR_FLURRY_ANDROID_API_KEY", "YOUR_FLURRY_IOS_API_KEY", true);
            Inst.LogEvent("Flurry_Started");
        } catch (Exception ex) {
            Debug.LogError("Error_Flurry_OnStart: Error when flurry initializing \n" + ex.StackTrace);
            Inst.LogError("Error_Flurry_OnStart",  "error when flurry initializing",  ex);
        }
    }
    
    public void LogEvent(string eventName) {
        if (eventName == null) eventName = "null";
            
        FlurryAnalytics.Instance.LogEvent(eventName);
    }
    
    public void LogEvent(string eventName, params string[] parameters) {
        if (eventName == null) eventName = "null";

        FlurryAnalytics.Instance.LogEventWithParameters(eventName, paramsArrayToDictionary(parameters));
    }
    
    /// <summary>
    /// Starts a Flurry timed event, which EndLogEvent with the same name closes, optionally
    /// attaching parameters at the end.
    /// </summary>
    public void BeginLogEvent(string value) {
        FlurryAnalytics.Instance.LogEvent(value, true);
    }
    
    public void EndLogEvent(string value) {
        FlurryAnalytics.Instance.EndTimedEvent(value, null);
    }
    
    public void EndLogEvent(string value, params string[] parameters) {
        FlurryAnalytics.Instance.EndTimedEvent(value, paramsArrayToDictionary(parameters));
    }

    public void LogLevelStart(string levelIdStr) {
        Answers.LogLevelStart(levelIdStr, null);
    }
    
    public void LogLevelEnd(string levelIdStr, bool success, float score) {
        // Answers takes the score before the success flag, the reverse of this method's parameter
        // order.
        Answers.LogLevelEnd(levelIdStr, score, success, null);
    }
    
    public void SetKey(string key, string value) { 
        // Crashlytics keys are not set when running in the editor.
        if(!Const.IS_EDITOR)
            Crashlytics.SetKeyValue(key, value);
    }
    
    /// <summary>
    /// Reports one failure in two places. Flurry gets an event whose single parameter maps the
    /// message to the full exception text, and Crashlytics gets a custom exception carrying only
    /// the stack trace.
    /// </summary>
    public void LogError(string errorID, string message, Exception exception) {
        FlurryAnalytics.Instance.LogEventWithParameters(errorID, new Dictionary<string, string> {{message, exception.ToString()}});
        Crashlytics.RecordCustomException(errorID, message, exception.StackTrace);
    }

    /// <summary>
    /// Requires Init to have run. Null entries are replaced by "null" inside the caller's own
    /// array, and a repeated key throws from Dictionary.Add.
    /// </summary>
    private Dictionary<string, string> paramsArrayToDictionary(string[] parameters) {
        int parametersLength = parameters.Length;
        // The warning is also sent as an analytics event with two parameters. That nested call
        // re-enters this method with an even count and does not recurse again.
        if (parametersLength % 2 != 0) {
            Debug.LogWarning(string.Format("[Analytics] LogEvent parameters count must be multiple of 2! (params count: {0})", parametersLength));
            Inst.LogEvent("[Error] AnalyticsManager.paramsArrayToDictionary", "message", string.Format("LogEvent parameters count must be multiple of 2! (params count: {0})", parametersLength));
            parametersLength -= 1; //  Ignore last element
        }
        // Cleared after the warning's own event, which fills the same dictionary.
        dict.Clear();
        
        // Example: {"src","menu","id","3"} has length 4, so the loop runs for i = 0 and 2 and
        // yields src=menu and id=3. With {"a","1","b"} the length drops to 2, and "b" is ignored.
        for (int i = 0; i <= parametersLength -2; i += 2) {
            if (parameters[i] == null) parameters[i] = "null";
            if (parameters[i+1] == null) parameters[i+1] = "null";
            dict.Add(parameters[i], parameters[i+1]);
        }
        return dict;
    }
}
