// Stand-in for the Appodeal Unity SDK (ad service): each call is printed; after initialize each initialized ad
// type is loaded, and show's listener callbacks run one a frame on UnityEngine.Host.Tick. Test switches: SetAvailable,
// SetRewardedVideoFinishes, ResetStandIn.
using System;
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IBannerAdListener
    {
        void onBannerLoaded(bool isPrecache);
        void onBannerFailedToLoad();
        void onBannerShown();
        void onBannerClicked();
        void onBannerExpired();
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
        void onInterstitialExpired();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool precache);
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
        void onRewardedVideoExpired();
        void onRewardedVideoClicked();
    }

    public interface INonSkippableVideoAdListener
    {
        void onNonSkippableVideoLoaded(bool isPrecache);
        void onNonSkippableVideoFailedToLoad();
        void onNonSkippableVideoShown();
        void onNonSkippableVideoFinished();
        void onNonSkippableVideoClosed(bool finished);
        void onNonSkippableVideoExpired();
    }
}

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;
        public const int REWARDED_VIDEO = 128;

        public enum LogLevel { Debug }

        /// <summary>Every line printed, for tests to read.</summary>
        public static readonly List<string> Logged = new List<string>();

        // Ad kinds are kept as masks of BANNER, INTERSTITIAL and REWARDED_VIDEO (BANNER_BOTTOM counts as BANNER).
        static int initialized, loaded, unavailable;
        static bool rewardedVideoFinishes = true;
        static IBannerAdListener bannerListener;
        static IInterstitialAdListener interstitialListener;
        static IRewardedVideoAdListener rewardedVideoListener;
        static readonly Queue<(string name, Action call)> steps = new Queue<(string, Action)>();

        static Appodeal() { Host.Cleared += ResetStandIn; }

        public static void initialize(string appKey, int adTypes)
        {
            Print("initialize " + appKey + " " + Name(adTypes));
            initialized |= Kinds(adTypes);
            Load(Kinds(adTypes));
        }

        public static void cache(int adTypes)
        {
            Print("cache " + Name(adTypes));
            Load(Kinds(adTypes) & initialized);
        }

        public static bool isLoaded(int adTypes) => Answer("isLoaded", adTypes);
        /// <summary>
        /// canShow gives the same answer as isLoaded here. The SDK also weighs placement settings
        /// such as impression caps.
        /// </summary>
        public static bool canShow(int adTypes) => Answer("canShow", adTypes);

        /// <summary>Shown, then (rewarded video) finished and closed, or (interstitial) closed, one a frame.</summary>
        public static bool show(int adTypes)
        {
            int kinds = Kinds(adTypes);
            bool result = IsLoaded(adTypes);
            Print("show " + Name(adTypes) + " -> " + result);
            if (!result) { Failed(kinds); return false; }
            if (Has(kinds, BANNER))
                Enqueue("onBannerShown", () => bannerListener?.onBannerShown());
            if (Has(kinds, INTERSTITIAL))
            {
                Enqueue("onInterstitialShown", () => interstitialListener?.onInterstitialShown());
                Enqueue("onInterstitialClosed", () => interstitialListener?.onInterstitialClosed());
            }
            if (Has(kinds, REWARDED_VIDEO))
            {
                bool finished = rewardedVideoFinishes;
                Enqueue("onRewardedVideoShown", () => rewardedVideoListener?.onRewardedVideoShown());
                if (finished)
                    Enqueue("onRewardedVideoFinished", () => rewardedVideoListener?.onRewardedVideoFinished(1, "reward"));
                Enqueue("onRewardedVideoClosed " + finished, () => rewardedVideoListener?.onRewardedVideoClosed(finished));
            }
            // The loaded bit stays set after a show, so the same type can be shown again right
            // away without a new load. In the SDK a shown ad is used up and must load again.
            return true;
        }

        public static void onResume(int adTypes) { Print("onResume " + Name(adTypes)); }
        public static void setLogLevel(LogLevel logLevel) { Print("setLogLevel " + logLevel); }
        public static void disableNetwork(string network) { Print("disableNetwork " + network); }
        public static void disableLocationPermissionCheck() { Print("disableLocationPermissionCheck"); }
        public static void disableWriteExternalStoragePermissionCheck() { Print("disableWriteExternalStoragePermissionCheck"); }

        public static void setBannerCallbacks(IBannerAdListener listener) { Print("setBannerCallbacks"); bannerListener = listener; }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { Print("setInterstitialCallbacks"); interstitialListener = listener; }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { Print("setRewardedVideoCallbacks"); rewardedVideoListener = listener; }
        /// <summary>
        /// The listener is dropped, so no non-skippable video callback ever fires. The SDK keeps
        /// the listener it is given.
        /// </summary>
        public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener) { Print("setNonSkippableVideoCallbacks"); }  // no such ad is served

        /// <summary>
        /// Test/host switch, not in the SDK: makes the ad types unavailable (not loaded, show fails and reports a
        /// failed load) or available again (initialized types load again).
        /// </summary>
        public static void SetAvailable(int adTypes, bool available)
        {
            int kinds = Kinds(adTypes);
            Print("(host) SetAvailable " + Name(adTypes) + " " + available);
            if (available) { unavailable &= ~kinds; Load(kinds & initialized & ~loaded); }
            else { unavailable |= kinds; loaded &= ~kinds; }
        }

        /// <summary>Test/host switch, not in the SDK: whether the viewer watches rewarded videos to the end.</summary>
        public static void SetRewardedVideoFinishes(bool finishes)
        {
            Print("(host) SetRewardedVideoFinishes " + finishes);
            rewardedVideoFinishes = finishes;
        }

        /// <summary>Test/host switch, not in the SDK: back to the state before initialize; Host.Clear calls it.</summary>
        public static void ResetStandIn()
        {
            Host.Tick -= Step;
            initialized = loaded = unavailable = 0;
            rewardedVideoFinishes = true;
            bannerListener = null; interstitialListener = null; rewardedVideoListener = null;
            steps.Clear();
            Logged.Clear();
        }

        static void Load(int kinds)
        {
            if (Has(kinds, BANNER)) Loaded(BANNER, "onBannerLoaded", () => bannerListener?.onBannerLoaded(false));
            if (Has(kinds, INTERSTITIAL)) Loaded(INTERSTITIAL, "onInterstitialLoaded", () => interstitialListener?.onInterstitialLoaded(false));
            if (Has(kinds, REWARDED_VIDEO)) Loaded(REWARDED_VIDEO, "onRewardedVideoLoaded", () => rewardedVideoListener?.onRewardedVideoLoaded(false));
        }

        static void Loaded(int kind, string name, Action call)
        {
            if (Has(unavailable, kind)) { Failed(kind); return; }
            // The type counts as loaded at once, so isLoaded and canShow return true in the same
            // frame while its loaded callback waits for a later Host.Tick; the SDK reports an ad
            // as loaded only after it has been fetched from the network.
            loaded |= kind;
            Enqueue(name, call);
        }

        static void Failed(int kinds)
        {
            if (Has(kinds, BANNER)) Enqueue("onBannerFailedToLoad", () => bannerListener?.onBannerFailedToLoad());
            if (Has(kinds, INTERSTITIAL)) Enqueue("onInterstitialFailedToLoad", () => interstitialListener?.onInterstitialFailedToLoad());
            if (Has(kinds, REWARDED_VIDEO)) Enqueue("onRewardedVideoFailedToLoad", () => rewardedVideoListener?.onRewardedVideoFailedToLoad());
        }

        static void Enqueue(string name, Action call)
        {
            steps.Enqueue((name, call));
            Host.Tick -= Step;  // keeps exactly one subscription
            Host.Tick += Step;
        }

        // One queued callback a frame; a listener is looked up when its step runs.
        static void Step()
        {
            if (steps.Count == 0)
                return;
            var (name, call) = steps.Dequeue();
            Print(name);
            call();
        }

        static bool IsLoaded(int adTypes) => Kinds(adTypes) != 0 && Has(loaded, Kinds(adTypes));

        static int Kinds(int adTypes) => ((adTypes & (BANNER | BANNER_BOTTOM)) != 0 ? BANNER : 0)
            | ((adTypes & INTERSTITIAL) != 0 ? INTERSTITIAL : 0) | (adTypes & REWARDED_VIDEO);

        static bool Answer(string call, int adTypes)
        {
            Print(call + " " + Name(adTypes) + " -> " + IsLoaded(adTypes));
            return IsLoaded(adTypes);
        }

        static bool Has(int mask, int kind) => (mask & kind) == kind;

        static string Name(int adTypes)
        {
            var names = new List<string>();
            if (Has(adTypes, INTERSTITIAL)) names.Add("INTERSTITIAL");
            if (Has(adTypes, BANNER)) names.Add("BANNER");
            if (Has(adTypes, BANNER_BOTTOM)) names.Add("BANNER_BOTTOM");
            if (Has(adTypes, REWARDED_VIDEO)) names.Add("REWARDED_VIDEO");
            return names.Count > 0 ? string.Join("|", names) : adTypes.ToString();
        }

        static void Print(string text)
        {
            string line = "[Appodeal] " + text;
            Logged.Add(line);
            Console.WriteLine(line);
        }
    }
}
