/*
 * Wraps the Appodeal SDK to show, cache and check banner, interstitial and rewarded-video ads, and
 * turns close events into game callbacks. Start initializes the SDK and registers listener
 * objects, each built with this controller. An interstitial is marked as open when ShowAd
 * succeeds, and a rewarded video when OnRewardedVideoAdsShowed runs. The matching closed callback
 * fires only through the close checks, and only while the app is not paused.
 * OnApplicationPause(false) runs both checks again, so a close that happened during a pause is
 * delivered on resume.
 */
using UnityEngine;

public class AdsController
{
    /// <summary>
    /// Holds the last OnApplicationPause status; while it is true, both close checks do nothing.
    /// </summary>
    bool isPaused;
    /// <summary>
    /// Arms the interstitial closed callback, so it fires at most once for each successful show.
    /// </summary>
    bool isInterstitialAdsShowed;
    bool isRewardedVideoAdsShowed;
    /// <summary>
    /// Passed to the rewarded callback on close. It is cleared on each show and after each close,
    /// so one view's result does not carry into the next.
    /// </summary>
    bool isRewardedVideoAdsFinished;
    CallbackAction onInterstitialAdsClosedCallback;
    CallbackBoolAction onRewardedVideoAdsClosedCallback;

    public bool ShowAd(AdName adName)
    {
        bool isShowed = false;

        switch (adName)
        {
            case AdName.AppodealBanner:
                // The banner is skipped entirely when Config disables it. Unlike the other two
                // kinds, it is not checked for being loaded before show.
                if (!Config.DisableBannerAds)
                {
                    isShowed = AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.BANNER_BOTTOM);
                }
                break;
            case AdName.AppodealInterstitial:
                if (IsAdAvailable(adName))
                {
                    isShowed = AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
                }
                // Only a successful show arms the close flag, so a failed or skipped show never
                // triggers the interstitial closed callback.
                if(isShowed)
                    OnCallInterstitialAdsShow();
                break;
            case AdName.AppodealRewardedVideo:
                // This case does not arm the rewarded flag; OnRewardedVideoAdsShowed does that.
                if (IsAdAvailable(adName))
                    isShowed = AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
                break;
        }
        return isShowed;
    }

    /// <summary>
    /// Caching is requested only when the ad is not already loaded, so repeated calls do no extra
    /// work once an ad is ready. A disabled banner is never cached.
    /// </summary>
    public void FetchAd(AdName adName)
    {
        switch (adName)
        {
            case AdName.AppodealBanner:
                if (!Config.DisableBannerAds && !IsAdAvailable(adName))
                    AppodealAds.Unity.Api.Appodeal.cache(AppodealAds.Unity.Api.Appodeal.BANNER);
                break;
            case AdName.AppodealInterstitial:
                if (!IsAdAvailable(adName))
                    AppodealAds.Unity.Api.Appodeal.cache(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
                break;
            case AdName.AppodealRewardedVideo:
                if (!IsAdAvailable(adName)) {
                    AppodealAds.Unity.Api.Appodeal.cache(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
                }
                break;
        }
    }

    /// <summary>
    /// Returns false for a disabled banner and for any name not listed, such as AdName.None.
    /// </summary>
    public bool IsAdAvailable(AdName adName)
    {
        bool isAvailable = false;
        switch (adName)
        {
            case AdName.AppodealBanner:
                if(!Config.DisableBannerAds)
                    isAvailable = AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.BANNER);
                break;
            case AdName.AppodealInterstitial:
                isAvailable = AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
                break;
            case AdName.AppodealRewardedVideo:
                isAvailable = AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
                break;
        }

        return isAvailable;
    }

    /// <summary>
    /// Same pattern as IsAdAvailable, but it asks canShow instead of isLoaded.
    /// </summary>
    public bool IsCanShow(AdName adName)
    {
        bool isCanShow = false;
        switch (adName)
        {
            case AdName.AppodealBanner:
                if(!Config.DisableBannerAds)
                    isCanShow = AppodealAds.Unity.Api.Appodeal.canShow(AppodealAds.Unity.Api.Appodeal.BANNER);
                break;
            case AdName.AppodealInterstitial:
                isCanShow = AppodealAds.Unity.Api.Appodeal.canShow(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
                break;
            case AdName.AppodealRewardedVideo:
                isCanShow = AppodealAds.Unity.Api.Appodeal.canShow(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
                break;
        }
        return isCanShow;
    }

    /// <summary>
    /// Both callbacks are invoked with no null check, so this must run before any close is
    /// detected.
    /// </summary>
    public void SetAdsClosedCallbacks(CallbackAction onInterstitialAdsClosedCallback, CallbackBoolAction onRewardedVideoAdsClosedCallback)
    {
        this.onInterstitialAdsClosedCallback = onInterstitialAdsClosedCallback;
        this.onRewardedVideoAdsClosedCallback = onRewardedVideoAdsClosedCallback;
    }

    void OnCallInterstitialAdsShow()
    {
        isInterstitialAdsShowed = true;
    }

    void OnInterstitialAdsClosed()
    {
        if (isInterstitialAdsShowed)
        {
            isInterstitialAdsShowed = false;
            onInterstitialAdsClosedCallback();
        }
    }

    public void OnRewardedVideoAdsShowed()
    {
        isRewardedVideoAdsShowed = true;
        isRewardedVideoAdsFinished = false;
    }

    /// <summary>
    /// Example: OnRewardedVideoAdsShowed, then SetRewardedVideoFinished(true), then a close check
    /// passes true to the callback and resets the flag to false.
    /// </summary>
    void OnRewardedVideoAdsClosed()
    {
        if (isRewardedVideoAdsShowed)
        {
            isRewardedVideoAdsShowed = false;
            onRewardedVideoAdsClosedCallback(isRewardedVideoAdsFinished);
            isRewardedVideoAdsFinished = false;
        }
    }

    public void SetRewardedVideoFinished(bool value)
    {
        isRewardedVideoAdsFinished = value;
    }

    /// <summary>
    /// While paused this does nothing; the pending close is picked up when
    /// OnApplicationPause(false) runs.
    /// </summary>
    public void CheckInterstitialAdsToClose()
    {
        if(!isPaused)
            OnInterstitialAdsClosed();
    }

    public void CheckRewardedVideoAdsToClose()
    {
        if(!isPaused)
            OnRewardedVideoAdsClosed();
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;

        if (!isPaused)
        {
            CheckInterstitialAdsToClose();
            CheckRewardedVideoAdsToClose();
        }
    }

    /// <summary>
    /// On regaining focus, the bottom banner is resumed.
    /// </summary>
    public void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            AppodealAds.Unity.Api.Appodeal.onResume(AppodealAds.Unity.Api.Appodeal.BANNER_BOTTOM);
        }
    }

    public void Awake()
    {

    }

    /// <summary>
    /// The analytics key reads "OK" only if InitAppodeal returns without throwing. A value left at
    /// "Before init" shows that initialization did not finish.
    /// </summary>
    public void Start()
    {
        GameObjectSingleton<AnalyticsManager>.Inst.SetKey("Ads_Init", "Before init");
        this.InitAppodeal();
        GameObjectSingleton<AnalyticsManager>.Inst.SetKey("Ads_Init", "OK");
    }

    private void InitAppodeal()
    {
        if (Const.IS_ANDROID)
        {
            // Debug logging is enabled only on Android, and only for a debug device or when
            // Config.Debug is set.
            if (Const.IS_DEBUG_DEVICE || Config.Debug)
            {
                AppodealAds.Unity.Api.Appodeal.setLogLevel(AppodealAds.Unity.Api.Appodeal.LogLevel.Debug);
            }
        }
        
        // Permission checks and network exclusions are applied before initialize is called.
        AppodealAds.Unity.Api.Appodeal.disableWriteExternalStoragePermissionCheck();
        AppodealAds.Unity.Api.Appodeal.disableLocationPermissionCheck();

        AppodealAds.Unity.Api.Appodeal.disableNetwork("flurry");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("inmobi");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("startapp");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("facebook");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("pubnative");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("avocarrot");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("mmedia");

        // Later assignments override earlier ones. A promo build wins over the banner setting and
        // leaves only rewarded video.
        int selectAdTypes = AppodealAds.Unity.Api.Appodeal.INTERSTITIAL |
                                AppodealAds.Unity.Api.Appodeal.BANNER | AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO;
        
        if (Config.DisableBannerAds)
            selectAdTypes = AppodealAds.Unity.Api.Appodeal.INTERSTITIAL | AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO;

        if (Config.BuildForPromo)
            selectAdTypes = AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO;

        // On a platform that is neither Android nor iOS, initialize is skipped, but the callbacks
        // below are still registered.
        if (Const.IS_ANDROID)
            AppodealAds.Unity.Api.Appodeal.initialize("YOUR_APPODEAL_ANDROID_APP_KEY", selectAdTypes);
        else if (Const.IS_IOS)
            AppodealAds.Unity.Api.Appodeal.initialize("YOUR_APPODEAL_IOS_APP_KEY", selectAdTypes);

        AppodealAds.Unity.Api.Appodeal.setBannerCallbacks(new AppodealCallbacks.AppodealBannerListener(this));
        AppodealAds.Unity.Api.Appodeal.setInterstitialCallbacks(new AppodealCallbacks.AppodealInterstitialCallbacksListener(this));
        AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(new AppodealCallbacks.AppodealRewardedVideoCallbacksListener(this));
        AppodealAds.Unity.Api.Appodeal.setNonSkippableVideoCallbacks(new AppodealCallbacks.AppodealNonSkippableVideoAdListener(this));        
    }
}
