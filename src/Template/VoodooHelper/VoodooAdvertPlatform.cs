/*
 * Keeps one set of ad types for each state, requested, displaying and hiding, and the query
 * methods read these sets back. HasAdOfType gates both RequestAd and DisplayAd: it is false before
 * Initialise, asks the SDK only about rewarded videos, and is true for the other types. A type
 * leaves displaying through an SDK callback or through CloseAd. RequestAndDisplayAd starts the
 * display only after a successful request.
 */
using System;
using System.Collections.Generic;
using DallaVo.Utilities.Adverts;

namespace Template.VoodooHelper
{
    /// <summary>
    /// Adverts through Voodoo Sauce, which loads its ads by itself: a request only marks the type as
    /// requested and reports whether one is ready. Interstitials and rewarded videos close by
    /// themselves once their callback has come; the banner stays until it is closed.
    /// </summary>
    public class VoodooAdvertPlatform : IAdvertPlatform
    {
        /// <summary>
        /// A failed request also leaves its type here; only a DisplayAd that passes its readiness
        /// check removes it.
        /// </summary>
        private readonly HashSet<AdType> requested = new HashSet<AdType>();
        private readonly HashSet<AdType> displaying = new HashSet<AdType>();
        /// <summary>
        /// Only the banner ever enters this set, through HideAd with hidden true. Showing the
        /// banner again or closing it clears the mark.
        /// </summary>
        private readonly HashSet<AdType> hiding = new HashSet<AdType>();

        public bool Initialised { get; private set; }

        public BannerPosition BannerPosition { get; set; }

        public bool Initialise(AdvertManager advertManager, string appId, string securityToken = "",
            string bannerId = "", string interstitialId = "", string rewardedId = "",
            Action<bool> onInitialised = null)
        {
            // A second call returns false without invoking onInitialised. Only the first call
            // reports true.
            if (Initialised)
            {
                return false;
            }
            Initialised = true;
            onInitialised?.Invoke(true);
            return true;
        }

        public void AddTestDevice(AdTestDeviceType type, string deviceId)
        {
            // Voodoo Sauce takes no test devices.
        }

        public bool IsAdOfTypeSupported(AdType adType)
        {
            return true;
        }

        public bool IsAdOfTypeRequested(AdType adType)
        {
            return requested.Contains(adType);
        }

        public bool HasAdOfType(AdType adType)
        {
            if (!Initialised)
            {
                return false;
            }
            // Banners and interstitials count as ready whenever the platform is initialised, so
            // requests for them do not fail after Initialise.
            if (adType == AdType.VideoReward)
            {
                return VoodooSauce.IsRewardedVideoAvailable();
            }
            return true;
        }

        public bool DisplayingAdOfType(AdType adType)
        {
            return displaying.Contains(adType);
        }

        public bool HidingAdOfType(AdType adType)
        {
            return hiding.Contains(adType);
        }

        public void RequestAd(AdType adType, Action complete, Action<string> failed)
        {
            // The type is marked even when the failed callback follows. Example: requesting
            // VideoReward while none is available adds VideoReward here and calls failed with "No
            // VideoReward ad ready".
            requested.Add(adType);
            if (HasAdOfType(adType))
            {
                complete?.Invoke();
            }
            else
            {
                failed?.Invoke("No " + adType + " ad ready");
            }
        }

        public void DisplayAd(AdType adType, Action adFullyWatched, Action userCancelled, Action<string> completionError, Action<string, double> rewardGiven = null)
        {
            if (!HasAdOfType(adType))
            {
                completionError?.Invoke("No " + adType + " ad ready");
                return;
            }

            requested.Remove(adType);
            displaying.Add(adType);
            switch (adType)
            {
                case AdType.Banner:
                    // Showing the banner clears any hide mark left by HideAd.
                    hiding.Remove(adType);
                    VoodooSauce.ShowBanner();
                    // A banner has nothing to watch: shown counts as done.
                    adFullyWatched?.Invoke();
                    break;

                case AdType.Interstitial:
                    VoodooSauce.ShowInterstitial(() =>
                    {
                        // The type is removed only in the SDK callback, so DisplayingAdOfType
                        // stays true while the interstitial is up.
                        displaying.Remove(adType);
                        adFullyWatched?.Invoke();
                    });
                    break;

                case AdType.VideoReward:
                    // Voodoo Sauce names no reward, so rewardGiven is not called.
                    VoodooSauce.ShowRewardedVideo(watched =>
                    {
                        displaying.Remove(adType);
                        if (watched)
                        {
                            adFullyWatched?.Invoke();
                        }
                        else
                        {
                            userCancelled?.Invoke();
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// Only the banner stays on screen long enough to be hidden or shown again.
        /// </summary>
        public void HideAd(AdType adType, bool hidden = true)
        {
            // Calls for other types, or for a banner that is not displayed, change nothing.
            if (adType != AdType.Banner || !displaying.Contains(adType))
            {
                return;
            }
            if (hidden)
            {
                hiding.Add(adType);
                VoodooSauce.HideBanner();
            }
            else
            {
                hiding.Remove(adType);
                VoodooSauce.ShowBanner();
            }
        }

        public void CloseAd(AdType adType)
        {
            // The SDK is told to hide only a displayed banner. The sets below are cleared for
            // every type, so closing an interstitial or video removes it from displaying before
            // its callback arrives.
            if (adType == AdType.Banner && displaying.Contains(adType))
            {
                VoodooSauce.HideBanner();
            }
            displaying.Remove(adType);
            hiding.Remove(adType);
        }

        public void RequestAndDisplayAd(AdType adType, Action adFullyWatched, Action userCancelled, Action<string> failed, Action<string, double> rewardGiven = null)
        {
            // The same failed callback receives both the request's error and DisplayAd's error.
            // Because the request has already checked HasAdOfType, the display's own check
            // normally passes.
            RequestAd(adType, () => DisplayAd(adType, adFullyWatched, userCancelled, failed, rewardGiven), failed);
        }
    }
}
