/*
 * Holds game-wide constants: a reference screen size, level and stage counts, ad thresholds, store
 * and social links, SDK key names, and platform flags. The platform flags, the debug-device check
 * and the public store-link fields are static readonly values. They are computed once from
 * Application.platform and SystemInfo when the class is first used, so they do not change during a
 * run.
 */
using UnityEngine;

public class Const : MonoBehaviour
{
    // Screen Sizes
    public const int RESOLUTION_WIDTH = 1000;
    /// <summary>
    /// ResolutionSetter uses this pair both for Screen.SetResolution and as the reference area its
    /// camera stretch maps onto the view.
    /// </summary>
    public const int RESOLUTION_HEIGHT = 600;

	// Counts
    public const int LEVELS_PER_STAGE_COUNT = 5;
    public const int TOTAL_STAGES_COUNT = 10;
    /// <summary>
    /// Must equal LEVELS_PER_STAGE_COUNT times TOTAL_STAGES_COUNT (5 x 10 = 50). Level derives
    /// stage ids from the per-stage count, so changing one of these without the others leaves them
    /// inconsistent.
    /// </summary>
    public const int TOTAL_LEVELS_COUNT = 50;

    public const int ADS_INTERSTITIAL_FREQUENCY = 4;
    public const int ADS_INTERSTITIAL_MIN_LEVEL = 8;
	public const int ADS_REWARDEDVIDEO_MIN_LEVEL = 10;

    // Devices IDs
    public const string DEVICE_ID_SAMSUNG_S2_I9100 = "00000000000000000000000000000001";
    public const string DEVICE_ID_SAMSUNG_ALPHA_G850F = "00000000000000000000000000000002";
    public const string DEVICE_ID_ONEPLUS_5_A5000 = "00000000000000000000000000000003";

    // Store URL

    #region Studio

    #region Android
    private const string URL_UTM = "&referrer=utm_source%3DDeepLink%26utm_campaign%3DApp_D4";
    /// <summary>
    /// Each Android store link is the app's details link with URL_UTM appended, a URL-encoded
    /// referrer query.
    /// </summary>
    private const string URL_GOOGLEPLAY_APP = "market://details?id=com.example.doors4" + URL_UTM;
    private const string URL_GOOGLEPLAY_APP_D1 = "market://details?id=com.example.doorsseasons.part1" + URL_UTM;
    private const string URL_GOOGLEPLAY_APP_D2 = "market://details?id=com.example.doorsseasons.part2" + URL_UTM;
    private const string URL_GOOGLEPLAY_APP_D3 = "market://details?id=com.example.doors3" + URL_UTM;
    private const string URL_GOOGLEPLAY_APP_D5 = "market://details?id=com.example.doorsseasons.part3" + URL_UTM;
    #endregion
    #region iOS
    /// <summary>
    /// Public because it also serves as the non-Android value of the main store link, so outside
    /// Android that link opens the review page, not the app page.
    /// </summary>
    public const string URL_APPSTORE_APP_WRITEREVIEW = "itms-apps://itunes.apple.com/app/id0000000001?action=write-review";
    private const string URL_APPSTORE_APP_D3 = "itms-apps://itunes.apple.com/app/id0000000002";
    private const string URL_APPSTORE_APP_D5 = "itms-apps://itunes.apple.com/app/id0000000003";
    #endregion
    #region Social Networks
    public const string URL_FACEBOOK = "https://www.facebook.com/ExampleStudio/";
    public const string URL_TWITTER = "https://twitter.com/intent/user?user_id=0000000000";
    public const string URL_VK = "http://vk.com/public00000000";
    public const string URL_GOOGLE_PLUS = "https://plus.google.com/000000000000000000000";
    #endregion
    #endregion

    // Keys
    public const string KEY_ADS_APPODEAL_ANDROID = "APPODEAL_ANDROID_APP_KEY";
    public const string KEY_ADS_APPODEAL_IOS = "APPODEAL_IOS_APP_KEY";
    public const string KEY_FLURRY_API_ANDROID = "FLURRY_ANDROID_API_KEY";
    public const string KEY_FLURRY_API_IOS = "FLURRY_IOS_API_KEY";

    // Platform
    public static readonly bool IS_EDITOR = Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;
    public static readonly bool IS_DESKTOP_PLAYER = Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer;
    /// <summary>
    /// Desktop means either the editor or a desktop standalone player.
    /// </summary>
    public static readonly bool IS_DESKTOP = IS_EDITOR || IS_DESKTOP_PLAYER;
    /// <summary>
    /// The three Windows Store player architectures count as mobile alongside Android and iOS, so
    /// IS_MOBILE can be true while IS_ANDROID and IS_IOS are both false.
    /// </summary>
    public static readonly bool IS_MOBILE = Application.platform == RuntimePlatform.Android ||
                                            Application.platform == RuntimePlatform.IPhonePlayer ||
                                            Application.platform == RuntimePlatform.WSAPlayerARM ||
                                            Application.platform == RuntimePlatform.WSAPlayerX64 ||
                                            Application.platform == RuntimePlatform.WSAPlayerX86;
    /// <summary>
    /// The store-link fields test only this flag, so every non-Android platform, the editor
    /// included, receives the iOS-side values.
    /// </summary>
    public static readonly bool IS_ANDROID = Application.platform == RuntimePlatform.Android;
    public static readonly bool IS_IOS = Application.platform == RuntimePlatform.IPhonePlayer;

    // Debug
    public static readonly string DEVICE_ID = SystemInfo.deviceUniqueIdentifier;
    /// <summary>
    /// True only when this device's unique identifier exactly equals one of the three DEVICE_ID
    /// constants above.
    /// </summary>
    public static readonly bool IS_DEBUG_DEVICE = DEVICE_ID == Const.DEVICE_ID_SAMSUNG_ALPHA_G850F ||
                                                  DEVICE_ID == Const.DEVICE_ID_SAMSUNG_S2_I9100 ||
                                                  DEVICE_ID == Const.DEVICE_ID_ONEPLUS_5_A5000;

    // Store URL
    // In-Game #1 Doors: Escape from Home
    public static readonly string URL_STORE_APP = IS_ANDROID ? URL_GOOGLEPLAY_APP : URL_APPSTORE_APP_WRITEREVIEW;
    // In-Game #2 Doors: Secret Rooms Collection
    public static readonly string URL_STORE_APP_D1 = IS_ANDROID ? URL_GOOGLEPLAY_APP_D1 : "";
    // In-Game #3 Doors: Unlock Seasons
    public static readonly string URL_STORE_APP_D2 = IS_ANDROID ? URL_GOOGLEPLAY_APP_D2 : "";
    // In-Game #4 Doors: Pursuit for Light
    public static readonly string URL_STORE_APP_D3 = IS_ANDROID ? URL_GOOGLEPLAY_APP_D3 : URL_APPSTORE_APP_D3;
    // In-Game #5 Doors: Treasure Hunter
    public static readonly string URL_STORE_APP_D5 = IS_ANDROID ? URL_GOOGLEPLAY_APP_D5 : URL_APPSTORE_APP_D5;
}
