/*
 * Gives each derived manager a lazily created instance, reached through Inst, that persists across
 * scene loads. The first access finds or creates a host GameObject, marks it DontDestroyOnLoad,
 * and reuses or adds the T component. Later accesses return the cached reference. Static fields
 * are separate for each T, so every manager type keeps its own instance and quitting flag.
 */
using UnityEngine;

public class GameObjectSingleton<T> : MonoBehaviour where T : MonoBehaviour {
    public static string instanceObjectName = "_Instances";
    private static GameObject instanceObject;
    private static bool applicationIsQuitting = false;
    private static T instance;
    public static  T Inst { get => getInstance();}

    public static T getInstance() {
        // Casting to object compares the plain C# reference and bypasses Unity's overloaded
        // equality. As a result, a destroyed component still counts as set and is not recreated.
        if((object)instance == null) {
            instance = createInstance(instanceObjectName);
        }
        return instance;
    }
    
    /// <summary>
    /// The first call for a given T decides the host name. Once an instance exists, objectName is
    /// ignored.
    /// </summary>
    public static T getInstance(string objectName) {
        if((object)instance == null) {
            instance = createInstance(objectName);
        }
        return instance;
    }
    
    private static T createInstance(string objectName) {
        // In the editor outside play mode no instance is created, and callers receive null.
        if (Const.IS_EDITOR && !Application.isPlaying) {
            Debug.LogError("[Singleton] Instance in Editor may be created, only if the game is playing!");
            return default;
        }

        if (applicationIsQuitting) {
            Debug.LogWarning("[Singleton] Instance '" + typeof(T) + "' already destroyed on application quit. Won't create again - returning null.");
            return default;
        }

        // Managers using the default name share one "_Instances" object. GameObject.Find locates
        // it when another T created it, so their components collect on that single host.
        bool needSave = objectName == instanceObjectName;
        GameObject singletonObject = needSave && instanceObject != null ? instanceObject : GameObject.Find(objectName);
        if (!singletonObject) {
            singletonObject = new GameObject(objectName);
            if (needSave) {
                instanceObject = singletonObject;
            }
        }

        DontDestroyOnLoad(singletonObject);
        T singletonInstance = singletonObject.GetComponent<T>();

        if ((object)singletonInstance == null) {
            singletonInstance = singletonObject.AddComponent<T>();
        }

        return singletonInstance;
    }

    /// <summary>
    /// The destruction of any instance of T sets the flag for that T. The cached reference is never
    /// cleared, so the flag only blocks creation when no instance had been cached yet.
    /// </summary>
    public void OnDestroy() {
        applicationIsQuitting = true;
    }
}
