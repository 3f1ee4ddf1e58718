// Stand-in for the Fabric Unity SDK (analytics and crash reports: Answers and Crashlytics): each event and key it
// gets is printed and kept in Logged (emptied by Host.Clear); nothing is sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Fabric.Answers
{
    public class Answers
    {
        /// <summary>Every line printed, for tests to read.</summary>
        public static readonly List<string> Logged = new List<string>();

        static Answers() { Host.Cleared += Logged.Clear; }

        public static void LogLevelStart(string level, Dictionary<string, object> customAttributes)
        {
            Print("LevelStart " + level + Attributes(customAttributes));
        }

        public static void LogLevelEnd(string level, double? score, bool? success, Dictionary<string, object> customAttributes)
        {
            Print(string.Format(CultureInfo.InvariantCulture, "LevelEnd {0} score={1:G7} success={2}{3}",
                level, score, success, Attributes(customAttributes)));
        }

        static string Attributes(Dictionary<string, object> attributes)
        {
            if (attributes == null || attributes.Count == 0)
                return "";
            return " {" + string.Join(", ", attributes.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}";
        }

        static void Print(string text)
        {
            string line = "[Answers] " + text;
            Logged.Add(line);
            Console.WriteLine(line);
        }
    }
}

namespace Fabric.Crashlytics
{
    public class Crashlytics
    {
        /// <summary>Every line printed, for tests to read.</summary>
        public static readonly List<string> Logged = new List<string>();

        static Crashlytics() { Host.Cleared += Logged.Clear; }

        public static void SetKeyValue(string key, string value)
        {
            Print("key " + key + "=" + value);
        }

        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            Print("exception " + name + ": " + reason);
        }

        static void Print(string text)
        {
            string line = "[Crashlytics] " + text;
            Logged.Add(line);
            Console.WriteLine(line);
        }
    }
}
