/*
 * Clicking starts a purchase restore, but Active is always false, so Awake and OnInitializeSuccess
 * keep it hidden.
 */
using Template.VoodooHelper;

namespace Template.Iap
{
    /// <summary> IAP button logic </summary>
    public class RestorePurchasesButton : IapButton
    {
        protected override bool Active => false;

        protected override void OnPressed()
        {
            base.OnPressed();
            VoodooSauce.RestorePurchases();
        }
    }
}
