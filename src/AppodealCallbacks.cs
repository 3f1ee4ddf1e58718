/*
 * Connects Appodeal SDK ad callbacks to an AdsController through one nested listener class per ad
 * format, each given the controller in its constructor. The banner listener asks the controller to
 * show the banner only on its first load. Interstitial close and rewarded video shown, finished
 * and closed events are passed to the controller. For rewarded video, the close handler records
 * the finished state before asking the controller to check for closing. All other callbacks are
 * empty.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

public class AppodealCallbacks
{
    public class AppodealBannerListener : IBannerAdListener
    {
        private readonly AdsController controller;
        /// <summary>
        /// Starts false and becomes true after the first ShowAd call; nothing resets it, so it
        /// lasts for the life of this listener.
        /// </summary>
        private bool isBannerShowed;

        public AppodealBannerListener(AdsController controller)
        {
            this.controller = controller;
        }

        public void onBannerLoaded(bool isPrecache)
        {
            // Only the first load, precached or not, shows the banner; any later load leaves
            // display to whatever is already on screen.
            if (!isBannerShowed) {
                controller.ShowAd(AdName.AppodealBanner);
                isBannerShowed = true;
            }
        }

        public void onBannerFailedToLoad()
        {
        }

        public void onBannerShown()
        {
        }

        public void onBannerClicked()
        {
        }

        public void onBannerExpired()
        {
        }
    }

    public class AppodealInterstitialCallbacksListener : IInterstitialAdListener
    {
        private readonly AdsController controller;

        public AppodealInterstitialCallbacksListener(AdsController controller)
        {
            this.controller = controller;
        }

        public void onInterstitialLoaded(bool isPrecache)
        {
        }

        public void onInterstitialFailedToLoad()
        {
        }

        public void onInterstitialShown()
        {
        }

        public void onInterstitialClosed()
        {
            // Close is the only interstitial event that reaches the controller; the load, show,
            // click and expiry callbacks do nothing.
            controller.CheckInterstitialAdsToClose();
        }

        public void onInterstitialClicked()
        {
        }

        public void onInterstitialExpired()
        {
        }
    }

    public class AppodealRewardedVideoCallbacksListener : IRewardedVideoAdListener
    {
        private readonly AdsController controller;

        public AppodealRewardedVideoCallbacksListener(AdsController controller)
        {
            this.controller = controller;
        }

        public void onRewardedVideoLoaded(bool precache)
        {
        }

        public void onRewardedVideoFailedToLoad()
        {
        }

        public void onRewardedVideoShown()
        {
            controller.OnRewardedVideoAdsShowed();
        }

        public void onRewardedVideoFinished(double amount, string name)
        {
            Debug.Log("[AdsController] Appodeal.onRewardedVideoFinished");
            // Marks the reward as earned when playback completes; a later close call overwrites
            // this with its own finished argument.
            controller.SetRewardedVideoFinished(true);
        }

        public void onRewardedVideoClosed(bool finished)
        {
            Debug.Log("[AdsController] Appodeal.onRewardedVideoClosed");
            // The finished state is set before CheckRewardedVideoAdsToClose runs, so that check
            // sees the value from this close event.
            controller.SetRewardedVideoFinished(finished);
            controller.CheckRewardedVideoAdsToClose();
        }

        public void onRewardedVideoExpired()
        {
        }

        public void onRewardedVideoClicked()
        {
        }
    }

    public class AppodealNonSkippableVideoAdListener : INonSkippableVideoAdListener
    {
        /// <summary>
        /// The controller is accepted but not stored, and every callback below is empty.
        /// </summary>
        public AppodealNonSkippableVideoAdListener(AdsController controller)
        {
        }

        public void onNonSkippableVideoLoaded(bool isPrecache)
        {
        }

        public void onNonSkippableVideoFailedToLoad()
        {
        }

        public void onNonSkippableVideoShown()
        {
        }

        public void onNonSkippableVideoFinished()
        {
        }

        public void onNonSkippableVideoClosed(bool finished)
        {
        }

        public void onNonSkippableVideoExpired()
        {
        }
    }
}
