/*
 * Holds game settings set in the Unity inspector on a GameObjectSingleton and exposes them as
 * static properties. Each property reads or writes through Inst, which looks up the instance by
 * the object name "_Config". Only EditLevelMode and EditLevel can be written at runtime.
 */
using UnityEngine;

public class Config : GameObjectSingleton<Config> {
    const string instanceObjectName = "_Config";

    public int levelsCount;

    public bool disableBannerAds;

    [Space(5)]
    public bool debug;
    public int debugLevel;
    /// <summary>
    /// These are private and not serialized, so Unity does not show them in the inspector. They
    /// start at default values and change only through the static setters.
    /// </summary>
    bool editLevelMode;
    int editLevel;

    [Space(5)]
    public bool logToConsole;

    [Header("Build types")]
    [Tooltip("Build for Promo:\n- Open all levels\n- Disable some ads: Banner & Interstitial")]
    public bool buildForPromo;

    public static int LevelsCount
    {
        get
        {
            return Inst.levelsCount;
        }
    }

    public static int AvailableStagesCount
    {
        get
        {
            // This is ceiling division of levels into stages. With 10 levels per stage, 25 levels
            // gives 24/10+1 = 3 and 20 levels gives 2. With 0 levels, -1/10 truncates to 0, which
            // still yields 1.
            return (Inst.levelsCount - 1) / Const.LEVELS_PER_STAGE_COUNT + 1;
        }
    }

    public static bool DisableBannerAds
    {
        get
        {
            return Inst.disableBannerAds;
        }
    }

    public static bool Debug
    {
        get
        {
            return Inst.debug;
        }
    }

    public static int DebugLevel
    {
        get
        {
            return Inst.debugLevel;
        }
    }

    public static bool EditLevelMode
    {
        get
        {
            return Inst.editLevelMode;
        }
        set
        {
            Inst.editLevelMode = value;
        }
    }

    public static int EditLevel
    {
        get
        {
            return Inst.editLevel;
        }
        set
        {
            Inst.editLevel = value;
        }
    }

    public static bool LogToConsole
    {
        get
        {
            return Inst.logToConsole;
        }
    }

    public static bool BuildForPromo
    {
        get
        {
            return Inst.buildForPromo;
        }
    }

    public static Config Inst
    {
        get
        {
            return getInstance(instanceObjectName);
        }
    }

    /// <summary>
    /// Using new hides the base parameterless getInstance, so calls through Config also use the
    /// "_Config" name.
    /// </summary>
    public static new Config getInstance()
    {
        return GameObjectSingleton<Config>.getInstance(instanceObjectName);
    }
}
