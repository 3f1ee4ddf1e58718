// Stand-in for the Unity engine (UnityEngine): Time, Debug, PlayerPrefs (kept in a file),
// JsonUtility.FromJson, Resources and SceneManager (what the host registered), Application,
// Screen, SystemInfo, Input (values the host sets for a frame), yield instructions, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>The fixed step one frame of the stand-in advances.</summary>
        public static float frameStep = 0.02f;
        /// <summary>
        /// Each frame moves the clock by the fixed frameStep, scaled by timeScale for time and
        /// deltaTime, rather than by measured real time as Unity does; so realtimeSinceStartup here
        /// is simply unscaledTime.
        /// </summary>
        internal static void Advance() { frameCount++; deltaTime = frameStep * timeScale; time += deltaTime; unscaledDeltaTime = frameStep; unscaledTime += unscaledDeltaTime; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static class PlayerPrefs
    {
        /// <summary>The file the prefs are kept in; a test points it at its own file.</summary>
        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Path.GetTempPath(), "game-playerprefs.json");
        static Dictionary<string, JsonElement> store;
        static string loadedFrom;

        static Dictionary<string, JsonElement> Store
        {
            get
            {
                if (store == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                }
                return store;
            }
        }
        /// <summary>
        /// Every set writes the whole store to the file at once, whereas Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Store[key] = JsonSerializer.SerializeToElement(value); Save(); }

        public static void SetInt(string key, int value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Store.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Store));
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)Read(JsonDocument.Parse(json).RootElement, typeof(T));

        static object Read(JsonElement e, Type type)
        {
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : null;
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (type.IsEnum) return Enum.ToObject(type, e.GetInt32());
            if (type.IsPrimitive) return Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => Read(x, elem)).ToList() : new List<object>();
                var arr = Array.CreateInstance(elem, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return type.IsArray ? arr : Activator.CreateInstance(type, arr);
            }
            var obj = Activator.CreateInstance(type);
            if (e.ValueKind != JsonValueKind.Object) return obj;
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && e.TryGetProperty(f.Name, out var v))
                    f.SetValue(obj, Read(v, f.FieldType));
            return obj;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Returns only what the host registered under that exact path, or null, whereas Unity
        /// loads assets from Resources folders.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Host.resources.TryGetValue(path, out var o) ? o as T : null;
    }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20 }
    public enum SystemLanguage { English = 10, Russian = 30 }

    public static class Application
    {
        /// <summary>The stand-in plays an Android device.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static bool isPlaying => true;
        public static int targetFrameRate = -1;
        /// <summary>The last URL opened (the stand-in prints each one).</summary>
        public static string LastOpenedURL;
        /// <summary>
        /// Only records and prints the URL, whereas Unity hands it to the system.
        /// </summary>
        public static void OpenURL(string url) { LastOpenedURL = url; Console.WriteLine("[Application] OpenURL " + url); }
        /// <summary>
        /// Calls Host.SendAll with OnApplicationQuit and sets Host.QuitRequested instead of ending
        /// the process as a Unity player does.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("[Application] Quit");
            Host.SendAll("OnApplicationQuit");
            Host.QuitRequested = true;
        }
    }

    public struct Resolution { public int width, height, refreshRate; }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static bool fullScreen;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        /// <summary>
        /// The refresh rate argument is ignored, and currentResolution always reports 60.
        /// </summary>
        public static void SetResolution(int w, int h, bool full, int refreshRate = 0) { width = w; height = h; fullScreen = full; }
    }

    public static class QualitySettings { public static int vSyncCount = 1; }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed identifier, not one read from the device as in Unity.
        /// </summary>
        public static string deviceUniqueIdentifier = "stand-in-device";
    }

    public enum KeyCode { Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323 }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>Keys, touches, mouse and acceleration are values the host sets for a frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Host: the key goes down in the next frame (GetKeyDown for that frame) and stays held until released.</summary>
        public static void PressKey(KeyCode key) { held.Add(key); down.Add(key); }
        public static void ReleaseKey(KeyCode key) => held.Remove(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        internal static void EndFrame() => down.Clear();
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBase : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type constructor exists, whereas Unity also takes two or three types, which
        /// it keeps in m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name => Host.scenes.Count > Host.activeScene ? Host.scenes[Host.activeScene].name : "";
    }

    public class AsyncOperation : YieldInstruction { }

    /// <summary>Loads the scenes the host registered (by build index and name) at the end of the frame.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.scenes.Count) { Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings"); return; }
            Host.pendingScene = sceneBuildIndex;
        }
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            int i = Host.scenes.FindIndex(s => s.name == sceneName);
            if (i < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings"); return; }
            LoadScene(i, mode);
        }
        /// <summary>
        /// The returned operation has no members, so no progress or done state can be read, unlike
        /// Unity's AsyncOperation.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }
    }
}
