// The start: launches the game as the engine does (GameSetup), runs its frames, and reads typed
// lines: tap PATH, drag PATH PATH, back, wait SECONDS, quit. The end of the input ends it too.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    /// <summary>Game time run after each command, so that the tweens it starts end.</summary>
    const float settle = 1f;

    public static void Main(string[] args)
    {
        GameSetup.Launch();
        Host.Wait(3f);
        Console.WriteLine("Ready: tap PATH | drag PATH PATH | back | wait SECONDS | quit");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Run(line);
        }
    }

    /// <summary>Runs one typed command; false when it names nothing that can be done.</summary>
    public static bool Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return false;
        bool done;
        switch (words[0])
        {
            case "tap" when words.Length == 2:
                done = EventSystem.Tap(Find(words[1]));
                break;
            case "drag" when words.Length == 3:
                done = EventSystem.Drag(Find(words[1]), Find(words[2]));
                break;
            case "back":
                Input.PressKey(KeyCode.Escape);
                Host.Frame();
                Input.ReleaseKey(KeyCode.Escape);
                done = true;
                break;
            case "wait" when words.Length == 2:
                Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                return true;
            default:
                Console.WriteLine("Unknown command: " + line);
                return false;
        }
        if (!done) Console.WriteLine("Nothing to " + words[0] + " there: " + line);
        Host.Wait(settle);
        return done;
    }

    static GameObject Find(string path)
    {
        var go = GameObject.Find(path);
        if (go == null) Console.WriteLine("Not found (or not active): " + path);
        return go;
    }
}
