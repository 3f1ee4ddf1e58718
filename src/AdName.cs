/// <summary>
/// A concrete ad placement of a network; None when no placement serves the ad type.
/// </summary>
public enum AdName
{
    None,
    AppodealBanner,
    AppodealInterstitial,
    AppodealRewardedVideo,
}
