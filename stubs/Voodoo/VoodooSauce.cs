// Stand-in for the Voodoo Sauce SDK: ads, billing, cross-promo and events, with no store, ad network or server.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Voodoo.Sauce.Internal;
using Voodoo.Sauce.Internal.IAP;

/// <summary>
/// The store answers unpaid unless StorePays is set; restore finds nothing; every delegate that
/// registers is told at once that the store is initialised. Interstitials and rewarded videos
/// "play" at once and call back as watched; premium players get no interstitial.
/// </summary>
public static class VoodooSauce
{
    static readonly List<IPurchaseDelegate> purchaseDelegates = new List<IPurchaseDelegate>();

    /// <summary> Test hook: the store takes the payment. Only a test sets this. </summary>
    public static bool StorePays;

    /// <summary> Test record: whether the cross-promo widget is shown. </summary>
    public static bool CrossPromoShown { get; private set; }

    /// <summary> Test record: every tracked event, as "name" or "name: key=value, key=value". </summary>
    public static List<string> Events { get; } = new List<string>();

    /// <summary> Test record: interstitials played. </summary>
    public static int InterstitialsShown { get; private set; }

    /// <summary> Test record: rewarded videos played. </summary>
    public static int RewardedVideosShown { get; private set; }

    /// <summary> Test hook: back to a fresh start (not premium, unpaid, nothing shown, no delegates, no events). </summary>
    public static void Reset()
    {
        StorePays = false;
        VoodooPremium.Enabled = false;
        CrossPromoShown = false;
        InterstitialsShown = 0;
        RewardedVideosShown = 0;
        Events.Clear();
        purchaseDelegates.Clear();
    }

    public static bool IsPremium()
    {
        return VoodooPremium.Enabled;
    }

    public static void RegisterPurchaseDelegate(IPurchaseDelegate purchaseDelegate)
    {
        purchaseDelegates.Add(purchaseDelegate);
        purchaseDelegate.OnInitializeSuccess();
    }

    public static void Purchase(string productId)
    {
        // A copy: a callback may wake an object that registers another delegate.
        foreach (var purchaseDelegate in purchaseDelegates.ToArray())
        {
            if (StorePays)
            {
                purchaseDelegate.OnPurchaseComplete(productId);
            }
            else
            {
                purchaseDelegate.OnPurchaseFailure(productId, PurchaseFailureReason.Unknown);
            }
        }
    }

    public static void RestorePurchases()
    {
        foreach (var purchaseDelegate in purchaseDelegates.ToArray())
        {
            purchaseDelegate.OnRestorePurchasesComplete();
        }
    }

    public static void ShowCrossPromo(Action onShown, Action onFailed)
    {
        CrossPromoShown = true;
        onShown?.Invoke();
    }

    public static void HideCrossPromo()
    {
        CrossPromoShown = false;
    }

    public static void ShowInterstitial(Action onComplete)
    {
        if (!IsPremium())
        {
            InterstitialsShown++;
        }
        onComplete?.Invoke();
    }

    public static bool IsRewardedVideoAvailable()
    {
        return true;
    }

    /// <summary> onComplete gets true when the video was watched to the end. </summary>
    public static void ShowRewardedVideo(Action<bool> onComplete)
    {
        RewardedVideosShown++;
        onComplete?.Invoke(true);
    }

    public static void ShowBanner()
    {
        // No screen to put a banner on.
    }

    public static void HideBanner()
    {
    }

    public static void TrackCustomEvent(string eventName, Dictionary<string, object> eventProperties)
    {
        string text = eventProperties == null || eventProperties.Count == 0
            ? eventName
            : eventName + ": " + string.Join(", ", eventProperties.Select(p => p.Key + "=" + p.Value));
        Events.Add(text);
        Debug.Log("VoodooSauce event " + text);
    }
}
