using System;

namespace DallaVo.Utilities.Adverts
{
    /// <summary>
    /// Contract for an ad provider, driven by the AdvertManager passed to Initialise. Initialise is
    /// meant to return false when already initialised. The ad unit ids default to empty strings, so
    /// callers may pass only the ones they have. Each state query takes an AdType. DisplayAd
    /// reports through callbacks: fully watched, cancelled by the user, or an error string.
    /// rewardGiven is optional and passes a string and an amount. HideAd with hidden false shows
    /// the ad again.
    /// </summary>
    public interface IAdvertPlatform
    {
        /// <summary>
        /// Initialise the platform, should fail (false) if Initialised
        /// already
        /// </summary>
        bool Initialise(AdvertManager advertManager, string appId, string securityToken = "", 
            string bannerId = "", string interstitialId = "", string rewardedId = "",
            Action<bool> onInitialised = null);

        /// <summary>
        /// Is this services ready to display ads
        /// </summary>
        bool Initialised { get; }

        /// <summary>
        /// Add a test device for the services
        /// </summary>
        void AddTestDevice(AdTestDeviceType type, string deviceId);

        /// <summary>
        /// Is the ad type supported by this provider?
        /// </summary>
        bool IsAdOfTypeSupported(AdType adType);

        /// <summary>
        /// Has the ad type been requested
        /// </summary>
        bool IsAdOfTypeRequested(AdType adType);

        /// <summary>
        /// Do we have an ad of the ad type ready to play
        /// </summary>
        bool HasAdOfType(AdType adType);

        /// <summary>
        /// Is the ad of type currently displaying
        /// </summary>
        bool DisplayingAdOfType(AdType adType);
        /// <summary>
        /// Is the ad of type currently hiding
        /// </summary>
        bool HidingAdOfType(AdType adType);

        /// <summary>
        /// Requst an ad of a specific type to be loaded
        /// </summary>
        void RequestAd(AdType adType, Action complete, Action<string> failed);

        /// <summary>
        /// Display an ad of a given type, if it's available
        /// </summary>
        void DisplayAd(AdType adType, Action adFullyWatched, Action userCancelled, Action<string> completionError, Action<string, double> rewardGiven = null);

        /// <summary>
        /// Hide or show an advert
        /// </summary>
        void HideAd(AdType adType, bool hidden = true);
        /// <summary>
        /// Close down an advert
        /// </summary>
        void CloseAd(AdType adType);

        /// <summary>
        /// The banner position
        /// </summary>
        BannerPosition BannerPosition {get; set;}


        /// <summary>
        /// Helper method to request and display an ad as soon as it's ready
        /// </summary>
        void RequestAndDisplayAd(AdType adType, Action adFullyWatched, Action userCancelled, Action<string> failed, Action<string, double> rewardGiven = null);
    }
}
