/*
 * Clicking starts a purchase of the configured NoAdsBundleId, and the base class enables premium
 * when it completes.
 */
using Template.VoodooHelper;

namespace Template.Iap
{
    /// <summary> IAP button logic </summary>
    public class NoAdsPurchaseButton : IapButton
    {
        protected override void OnPressed()
        {
            base.OnPressed();
            VoodooSauce.Purchase(NoAdsBundleId);
        }

        public override void OnPurchaseComplete(string productId)
        {
            base.OnPurchaseComplete(productId);
        }
    }
}
