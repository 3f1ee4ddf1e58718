/*
 * Forwards messages and format strings straight to Unity's Debug log.
 */
using UnityEngine;

public class LogManager : GameObjectSingleton<LogManager> {
    public void Log(object s) {
        Debug.Log(s);
    }
    
    public void LogFormat(string s, params object[] args) {
        Debug.LogFormat(s, args);
    }
}
