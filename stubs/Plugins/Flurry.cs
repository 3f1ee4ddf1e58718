// Stand-in for the KHD Flurry Analytics Unity plugin (analytics service): each session, event and timed event it
// gets is printed and kept in Logged (emptied by Host.Clear); nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KHD
{
    public class FlurryAnalytics
    {
        /// <summary>Every line printed, for tests to read.</summary>
        public static readonly List<string> Logged = new List<string>();

        static FlurryAnalytics() { Host.Cleared += Logged.Clear; }

        static FlurryAnalytics instance;
        public static FlurryAnalytics Instance => instance ??= new FlurryAnalytics();

        public bool replicateDataToUnityAnalytics;

        public void StartSession(string apiKeyAndroid, string apiKeyIOS, bool sendCrashReports)
        {
            Print("session android=" + apiKeyAndroid + " ios=" + apiKeyIOS + " crashReports=" + sendCrashReports);
        }

        public void LogEvent(string eventName)
        {
            Print("event " + eventName);
        }

        public void LogEvent(string eventName, bool isTimed)
        {
            Print((isTimed ? "timed " : "event ") + eventName);
        }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            Print("event " + eventName + Parameters(parameters));
        }

        public void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
        {
            Print("end " + eventName + Parameters(parameters));
        }

        static string Parameters(Dictionary<string, string> parameters)
        {
            if (parameters == null || parameters.Count == 0)
                return "";
            return " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        }

        static void Print(string text)
        {
            string line = "[Flurry] " + text;
            Logged.Add(line);
            Console.WriteLine(line);
        }
    }
}
