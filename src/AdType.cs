/// <summary>
/// The kind of ad the game asks for; AdsAggregator picks the AdName that serves it.
/// </summary>
public enum AdType
{
    Banner,
    Interstitial,
    RewardedVideo,
}
