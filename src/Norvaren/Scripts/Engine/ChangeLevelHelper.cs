/*
 * Moves the player from the current level to the next one, adding interstitial ads, rate-us
 * prompts and rewarded-video level skips along the way. Both entry points first show the loading
 * panel and do their work in its callback. When an ad is actually shown, the level change waits
 * until AdsManager reports the ad closed through the handlers registered in the constructor. Every
 * path that reaches the next level ends in UnlockAndLoadAndGoToNextLevel, which unlocks, loads and
 * then hides the loading panel.
 */
using UnityEngine;

namespace Norvaren.Scripts.Engine
{
    public class ChangeLevelHelper
    {
        /// <summary>
        /// Registers this instance's close handlers with the ads manager; the level change after a
        /// shown ad depends on these handlers being called.
        /// </summary>
        public ChangeLevelHelper()
        {
            GameObjectSingleton<AdsManager>.Inst.SetAdsClosedCallbacks(OnInterstitialAdsClosed, OnRewardedVideoAdsClosed);
        }

        /// <summary>
        /// Runs inside the loading panel's show callback. Interstitials are attempted only from the
        /// minimum level on and on multiples of the frequency; e.g. with a frequency of 5, level 15
        /// qualifies but level 16 does not.
        /// </summary>
        public void CheckActionsAndGoToNextLevel(Level curLevel)
        {
            CallbackAction levelActionCallback = () => {
                GameObjectSingleton<GUIManager>.Inst.controller.gameScene.OnCallLevelChange();

                var showedAds = false;
                if(curLevel.id >= Const.ADS_INTERSTITIAL_MIN_LEVEL && curLevel.id % Const.ADS_INTERSTITIAL_FREQUENCY == 0)
                {
                    GameObjectSingleton<AnalyticsManager>.Inst.SetKey ("Ads_Interstitial_Showed", true.ToString ());
                    showedAds = GameObjectSingleton<AdsManager>.Inst.ShowAd(AdType.Interstitial);
                    // ShowAd returned false, so the analytics key is reset and the level change
                    // happens below instead of in OnInterstitialAdsClosed.
                    if(!showedAds)
                    {
                        GameObjectSingleton<AnalyticsManager>.Inst.SetKey ("Ads_Interstitial_Showed", false.ToString ());
                    }
                }

                // While an interstitial is showing nothing more happens here, and
                // OnInterstitialAdsClosed continues the flow. The rate-us prompt appears only on
                // levels 10 and 30, and only when no interstitial was shown.
                if(!showedAds)
                {
                    if (curLevel.id == 10 || curLevel.id == 30)
                    {
                        if (Const.IS_IOS)
                        {
                            GameObjectSingleton<DialogManager>.Inst.TryShowIOSNativeRateUsDialog(curLevel.name, true);
                        }
                        else
                        {
                            GameObjectSingleton<DialogManager>.Inst.ShowRateUsDialog(curLevel.name);
                        }
                    }
                    UnlockAndLoadAndGoToNextLevel(true);
                }
            };
            GameObjectSingleton<GUIManager>.Inst.controller.loadingPanel.Show(levelActionCallback, false);
        }

        /// <summary>
        /// Works from LevelManager's current level rather than from any level passed to the
        /// callers, and advances to id + 1.
        /// </summary>
        private void UnlockAndLoadAndGoToNextLevel(bool hideLoadingPanelOnComplete)
        {
            var curLevel = GameObjectSingleton<LevelManager>.Inst.CurLevel;
            var nextLevel = GameObjectSingleton<LevelManager>.Inst.GetLevel(curLevel.id + 1);
            if(nextLevel.state < State.Unlocked)
            {
                nextLevel.Unlock ();
            }
            // A remainder of 1 marks the first level of a stage; e.g. with 20 levels per stage,
            // level 21 gives 21 % 20 == 1 and its stage is unlocked too.
            if(nextLevel.id%Const.LEVELS_PER_STAGE_COUNT == 1)
            {
                Stage stage = GameObjectSingleton<StagesManager>.Inst.GetStageByLevelId(nextLevel.id);
                if(stage.state < State.Unlocked)
                {
                    stage.Unlock ();
                }
            }

            // The loading panel is hidden only in the load callback, so it covers the whole swap;
            // all callers shown here pass true.
            GameObjectSingleton<LevelManager>.Inst.LoadLevel(nextLevel, true, () => {
                GameObjectSingleton<GUIManager>.Inst.controller.gameScene.OnLevelChanged();
                if (hideLoadingPanelOnComplete)
                {
                    GameObjectSingleton<GUIManager>.Inst.controller.loadingPanel.Hide(null);
                }
            });
        }

        public void TrySkipLevelByRewardedAds(Level levelToSkip)
        {
            // Skips directly only when no rewarded video is available and the level is below the
            // rewarded-video minimum. Otherwise the watch-video dialog is shown even if no ad is
            // available, and its confirmation then reports that none is available.
            if(!IsAdsToSkipLevelAvailable() && IsPossibleToSkipLevelWithoutRewardedVideo(levelToSkip))
            {
                CheckActionsAndGoToNextLevel(levelToSkip);
                return;
            }

            TryUnlockLevelByRewardAds(levelToSkip);
        }

        private bool IsPossibleToSkipLevelWithoutRewardedVideo(Level levelToSkip)
        {
            return levelToSkip.id < Const.ADS_REWARDEDVIDEO_MIN_LEVEL;
        }

        private void TryUnlockLevelByRewardAds(Level levelToSkip)
        {
            CallbackAction confirmDialogCallback = () => {
                if(IsAdsToSkipLevelAvailable())
                {
                    TryShowRewardAds(levelToSkip);
                }
                else
                {
                    GameObjectSingleton<DialogManager>.Inst.ShowDialog ("dialog_unavailablevideoads_head", "dialog_unavailablevideoads_desc");
                }
            };
            GameObjectSingleton<DialogManager>.Inst.ShowDialog ("dialog_watchvideoads_head", "dialog_watchvideoads_desc", confirmDialogCallback);
        }

        private bool IsAdsToSkipLevelAvailable()
        {
            // In the editor no ad network is queried and a rewarded video is reported as
            // available.
            if(Const.IS_EDITOR)
            {
                var isAdsToSkipAvailableEditor = true;
                Debug.Log("Editor: IsAdsToSkipLevelAvailable: " + isAdsToSkipAvailableEditor);
                return isAdsToSkipAvailableEditor;
            }

            return GameObjectSingleton<AdsManager>.Inst.IsAdAvailable (AdType.RewardedVideo);
        }

        private void TryShowRewardAds(Level levelToSkip)
        {
            CallbackAction levelActionCallback = () => {

                var tryShowAds = GameObjectSingleton<AdsManager>.Inst.ShowAd(AdType.RewardedVideo);
                // The editor forces success so the flow below can be exercised without a real ad.
                if (Const.IS_EDITOR)
                {
                    tryShowAds = true;
                }

                GameObjectSingleton<AnalyticsManager>.Inst.SetKey ("Ads_RewardedVideo_Showed", tryShowAds.ToString ());

                // On failure, low levels are skipped anyway through CheckActionsAndGoToNextLevel,
                // which shows the loading panel again. Higher levels get the unavailable dialog,
                // and the panel opened above is hidden.
                if(!tryShowAds)
                {
                    if (IsPossibleToSkipLevelWithoutRewardedVideo(levelToSkip)) {
                        CheckActionsAndGoToNextLevel(levelToSkip);
                    } else {
                        GameObjectSingleton<DialogManager>.Inst.ShowDialog ("dialog_unavailablevideoads_head", "dialog_unavailablevideoads_desc");
                        GameObjectSingleton<GUIManager>.Inst.controller.loadingPanel.Hide (null);
                    }
                }
                // In the editor no close event comes from an ad, so a successful completion is
                // simulated by calling the handler directly.
                if(Const.IS_EDITOR && tryShowAds)
                {
                    var successReward = true;
                    Debug.Log("Editor: Ads RewardedVideo Completed: " + successReward);
                    OnRewardedVideoAdsClosed(successReward);
                }
            };
            GameObjectSingleton<GUIManager>.Inst.controller.loadingPanel.Show(levelActionCallback, false);
        }

        /// <summary>
        /// Success sends the same OnCallLevelChange notice that CheckActionsAndGoToNextLevel sends,
        /// then advances past the current level. Failure leaves the player on the level and closes
        /// the loading panel.
        /// </summary>
        public void OnRewardedVideoAdsClosed(bool success)
        {
            Log.tag("ChangeLevelHelper", "OnRewardedVideoAdsComplete: {0}", success);

            GameObjectSingleton<AnalyticsManager>.Inst.SetKey ("Ads_RewardedVideo_Showed", false.ToString ());

            if (success)
            {
                GameObjectSingleton<GUIManager>.Inst.controller.gameScene.OnCallLevelChange();
                UnlockAndLoadAndGoToNextLevel(true);
            }
            else
            {
                GameObjectSingleton<GUIManager>.Inst.controller.loadingPanel.Hide(null);
                GameObjectSingleton<DialogManager>.Inst.ShowDialog ("dialog_videoadsnotcompleted_head", "dialog_videoadsnotcompleted_desc");
            }
        }

        /// <summary>
        /// Resumes the level change that CheckActionsAndGoToNextLevel left pending when its
        /// interstitial was shown.
        /// </summary>
        public void OnInterstitialAdsClosed()
        {
            Log.tag("ChangeLevelHelper", "OnInterstitialAdsClosed");

            GameObjectSingleton<AnalyticsManager>.Inst.SetKey ("Ads_Interstitial_Showed", false.ToString ());

            UnlockAndLoadAndGoToNextLevel(true);
        }
    }
}
