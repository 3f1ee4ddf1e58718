/*
 * Static logger that sends each message to the Unity console when Config.LogToConsole is set, and
 * to the on-screen debug panel when Config.Debug is set. The panel text is one growing buffer of
 * timestamped entries, trimmed to about 8000 characters and pushed whole on every write. Partial
 * lines can be gathered with continueLine and endLine, then flushed as a single entry by
 * printLines.
 */
using System;
using System.Text;
using UnityEngine;

public class Log
{
    private static StringBuilder lineSB = new StringBuilder();
    private static StringBuilder guiTextSB = new StringBuilder();

    public static void log(object o)
    {
        logBase(o == null ? "Null" : o.ToString());
    }

    public static void log(string s)
    {
        logBase(s);
    }

    public static void log(Component component, string s)
    {
        logBase(string.Format("[{0}] {1}", component.name, s));
    }

    public static void log(string s, params object[] args)
    {
        logBase(string.Format(s, args));
    }

    public static void tag(string tag, string s)
    {
        logBase(s, tag);
    }

    public static void tag(string tag, string s, params object[] args)
    {
        logBase(string.Format(s, args), tag);
    }

    private static void logBase(string s, string tag = null)
    {
        if (Config.LogToConsole)
        {
            printToConsole(s, tag);
        }

        if (Config.Debug)
        {
            printToGUI(s, tag);
        }
    }

    public static void warning(Component component, string s)
    {
        // Formats the component itself rather than its name, unlike log(Component, string).
        warning(string.Format("[{0}] {1}", component, s));
    }

    public static void warning(string s)
    {
        if (Config.LogToConsole)
        {
            Debug.LogWarning(s);
        }

        if (Config.Debug)
        {
            printToGUI(string.Format("<color=#ffff00ff>< WARNING >\n{0}", s));
        }
    }

    public static void error(string s)
    {
        if (Config.LogToConsole)
        {
            Debug.LogError(s);
        }

        if (Config.Debug)
        {
            printToGUI(string.Format("<color=#ff0000ff>< ERROR >\n{0}", s));
        }
    }

    public static void exception(Exception exception)
    {
        if (Config.LogToConsole)
        {
            Debug.LogException(exception);
        }

        if (Config.Debug)
        {
            // Only the message reaches the panel, while the console gets the full exception.
            printToGUI(string.Format("<color=#a52a2aff>< EXCEPTION >\n{0}", exception.Message));
        }
    }

    public static void continueLine(object o)
    {
        continueLine(o != null ? o.ToString() : "null");
    }

    public static void continueLine(string s)
    {
        lineSB.Append(s);
    }

    public static void endLine(object o)
    {
        endLine(o != null ? o.ToString() : "null");
    }

    public static void endLine(string s)
    {
        lineSB.Append(s).Append("\n");
    }

    public static void printLines()
    {
        // The gathered text goes out as one entry, and the buffer is then emptied.
        logBase(lineSB.ToString());
        lineSB.Length = 0;
    }

    private static void printToConsole(string s, string tag = null)
    {
        if (tag == null)
        {
            Debug.Log(s);
        }
        else
        {
            // The arguments are swapped by index so the output reads "[tag] message".
            Debug.LogFormat("[{1}] {0}", s, tag);
        }
    }

    private static void printToGUI(string s, string tag = null)
    {
        // Each entry starts with a newline and a minute.second.millisecond stamp in smaller rich
        // text, followed by the tag in brackets when one is given.
        var now = DateTime.Now;

        guiTextSB.AppendLine();
        if (tag != null)
        {
            guiTextSB.AppendFormat("<size=15>{0}.{1:D2}.{2:D3} [{4}] </size>{3}", now.Minute, now.Second, now.Millisecond, s, tag);
        }
        else
        {
            guiTextSB.AppendFormat("<size=15>{0}.{1:D2}.{2:D3}: </size>{3}", now.Minute, now.Second, now.Millisecond, s);
        }

        // Clear old
        if (guiTextSB.Length > 8000)
        {
            // Cuts whole entries from the front. At 8300 characters the search starts at index
            // 300, and the cut runs through the next newline. If no newline follows, IndexOf gives
            // -1 and nothing is removed.
            var removeCount = guiTextSB.Length - 8000;
            removeCount = guiTextSB.ToString().IndexOf('\n', removeCount) + 1;
            guiTextSB.Remove(0, removeCount);
        }

        // Every GUI write needs GUIManager and its debug panel to exist.
        GUIManager.Inst.controller.debugPanel.logText.text = guiTextSB.ToString();
    }
}
