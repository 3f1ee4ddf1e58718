using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The tests' one helper: a fresh engine and prefs file, the player's launch, its commands.</summary>
public static class Play
{
    static readonly Action<Config> defaultConfig = GameSetup.ConfigValues;

    /// <summary>Drops every object and the singletons' caches; a new device, build settings and prefs file unless they are kept.</summary>
    public static void NewRun(bool keepPrefs = false)
    {
        Host.Clear();
        AudioListener.volume = 1f;
        Application.LastOpenedURL = null;
        foreach (var type in typeof(Config).Assembly.GetTypes().Select(t => t.BaseType).Where(t => t != null && t.IsGenericType && !t.ContainsGenericParameters))
            if (type.GetGenericTypeDefinition() == typeof(GameObjectSingleton<>) || type.GetGenericTypeDefinition() == typeof(Norvaren.Singleton<>))
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        if (keepPrefs) return;
        Application.systemLanguage = SystemLanguage.English;
        GameSetup.ConfigValues = defaultConfig;
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".json");
    }

    /// <summary>Starts the game as the player does and runs it to the main menu.</summary>
    public static void Launch(bool keepPrefs = false)
    {
        NewRun(keepPrefs);
        GameSetup.Launch();
        Host.Wait(3f);
    }

    public static bool Do(string command) => Program.Run(command);

    public static T Find<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();

    /// <summary>What the game prints (its log, logged exceptions) while act runs.</summary>
    public static string Printed(Action act)
    {
        var (was, printed) = (Console.Out, new StringWriter());
        Console.SetOut(printed);
        try { act(); } finally { Console.SetOut(was); }
        return printed.ToString();
    }
}
