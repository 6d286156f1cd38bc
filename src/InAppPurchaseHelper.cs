/*
 * Connects the game's purchases to Voodoo Sauce. The constructor reads the no-ads product id from
 * the VoodooSettings resource and registers this object as the purchase delegate. Purchase and
 * RestorePurchases pass straight to the SDK. Only a completed purchase whose id equals that stored
 * product id changes anything.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Game;
using Voodoo.Sauce.Internal;
using Voodoo.Sauce.Internal.IAP;

/// <summary>
/// Buys and restores through Voodoo Sauce. When the no-ads product completes, premium is enabled
/// and the settings buttons are refreshed.
/// </summary>
public class InAppPurchaseHelper : IPurchaseDelegate
{
    UIController m_UIController;
    string m_NoAdsBundleId;

    public InAppPurchaseHelper(GameManager gameManager, UIController uiController)
    {
        m_UIController = uiController;
        m_NoAdsBundleId = Resources.Load<VoodooSettings>("VoodooSettings").NoAdsBundleId;
        // From here on the SDK's purchase callbacks arrive at this instance's On methods.
        VoodooSauce.RegisterPurchaseDelegate(this);
    }

    public void Purchase(string productId)
    {
        VoodooSauce.Purchase(productId);
    }

    public void RestorePurchases()
    {
        VoodooSauce.RestorePurchases();
    }

    public void OnInitializeSuccess()
    {

    }

    public void OnInitializeFailure(InitializationFailureReason reason)
    {

    }

    public void OnPurchaseComplete(string productId)
    {
        // Any other product id is ignored, so only the no-ads product turns premium on.
        if (productId == m_NoAdsBundleId)
        {
            VoodooPremium.EnablePremium();
            m_UIController.RefreshSettingsButtons();
        }
    }

    public void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
    {

    }

    public void OnRestorePurchasesComplete()
    {

    }
}
