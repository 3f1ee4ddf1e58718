/*
 * Acts as a single Unity entry point for ads. Each public query first turns an abstract AdType
 * into a concrete AdName through the aggregator, then hands that name to the controller, which
 * does the real work. Unity lifecycle and app pause/focus events are passed on to the controller.
 */
using UnityEngine;

public class AdsManager : GameObjectSingleton<AdsManager>
{
    private AdsAggregator aggregator;
    private AdsController controller;

    public void Awake()
    {
        // Both helpers are created here, and Unity runs Awake before Start, so the controller
        // already exists when Start forwards to it.
        aggregator = new AdsAggregator();
        controller = new AdsController();
        controller.Awake();
    }

    public void Start()
    {
        controller.Start();
    }

    /// <summary>展示广告</summary>
    public bool ShowAd(AdType adType)
    {
        // The AdType is resolved again on every call instead of being stored, so each query uses
        // whatever the aggregator picks at that moment.
        AdName adName = aggregator.GetTargetAd(adType);
        return controller.ShowAd(adName);
    }

    /// <summary>拉取广告</summary>
    public void FetchAd(AdType adType)
    {
        AdName adName = aggregator.GetTargetAd(adType);
        controller.FetchAd(adName);
    }

    /// <summary>是否有可用广告</summary>
    public bool IsAdAvailable(AdType adType)
    {
        AdName adName = aggregator.GetTargetAd(adType);
        return controller.IsAdAvailable(adName);
    }

    /// <summary>满足条件可以拉去广告</summary>
    public bool IsCanShow(AdType adType)
    {
        AdName adName = aggregator.GetTargetAd(adType);
        return controller.IsCanShow(adName);
    }

    /// <summary>设置广告关闭回调</summary>
    public void SetAdsClosedCallbacks(CallbackAction onInterstitialAdsClosedCallback, CallbackBoolAction onRewardedVideoAdsClosedCallback)
    {
        controller.SetAdsClosedCallbacks(onInterstitialAdsClosedCallback, onRewardedVideoAdsClosedCallback);
    }

    #region About APP Focus & Pause
    public void OnApplicationPause(bool pauseStatus)
    {
        // In the editor, pause and focus changes are not forwarded to the controller.
        if (Const.IS_EDITOR)
        {
            return;
        }
        controller.OnApplicationPause(pauseStatus);
    }

    public void OnApplicationFocus(bool hasFocus)
    {
        if (Const.IS_EDITOR)
        {
            return;
        }
        controller.OnApplicationFocus(hasFocus);
    }

    #endregion
}
