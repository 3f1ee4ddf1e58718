/*
 * Picks which concrete ad to use for each ad category. The banner, interstitial and rewarded-video
 * slots are set to the Appodeal ads in the constructor, and GetTargetAd reads them.
 */
using UnityEngine;

public class AdsAggregator
{
    private AdName targetBannerAd;
    private AdName targetInterstitialAd;
    private AdName targetRewardedVideoAd;

    public AdsAggregator()
    {
        targetBannerAd = AdName.AppodealBanner;
        targetInterstitialAd = AdName.AppodealInterstitial;
        targetRewardedVideoAd = AdName.AppodealRewardedVideo;
    }

    /// <summary>
    /// Any ad type other than the three handled cases falls through to AdName.None, so callers must
    /// handle that value.
    /// </summary>
    public AdName GetTargetAd(AdType adType)
    {
        switch (adType)
        {
            case AdType.Banner:
                return targetBannerAd;
            case AdType.Interstitial:
                return targetInterstitialAd;
            case AdType.RewardedVideo:
                return targetRewardedVideoAd;
        }

        return AdName.None;
    }

    public void ToNextTargetAd(AdType adType)
    {
        switch (adType)
        {
            case AdType.Banner:
                break;
            case AdType.Interstitial:
                break;
            case AdType.RewardedVideo:
                break;
        }
    }
}
