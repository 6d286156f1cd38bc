// Stand-in for the Voodoo Sauce SDK: the listener its in-app purchases report to.
using UnityEngine.Purchasing;

namespace Voodoo.Sauce.Internal
{
    public interface IPurchaseDelegate
    {
        void OnInitializeSuccess();
        void OnInitializeFailure(InitializationFailureReason reason);
        void OnPurchaseComplete(string productId);
        void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
        void OnRestorePurchasesComplete();
    }
}
