/*
 * Registers a purchase delegate with VoodooSauce and exposes whether store initialisation
 * succeeded or failed. The static constructor runs on first use of the class, so reading Succeeded
 * or Failed is what triggers registration. Both flags stay false until a callback arrives and are
 * never reset.
 */
using UnityEngine.Purchasing;
using Voodoo.Sauce.Internal;
using DallaVo;

namespace Template.VoodooHelper
{
    public static class VoodooIapHelper
    {
        static VoodooIapHelper()
        {
            VoodooSauce.RegisterPurchaseDelegate(new PurchaseDelegate());
        }

        public static bool Succeeded { get; private set; }
        public static bool Failed { get; private set; }

        private class PurchaseDelegate : IPurchaseDelegate, IDebugLogType
        {
            public void OnInitializeFailure(InitializationFailureReason reason)
            {
                VoodooIapHelper.Failed = true;
            }

            public void OnInitializeSuccess()
            {
                VoodooIapHelper.Succeeded = true;
            }

            public void OnPurchaseComplete(string productId)
            {

            }

            public void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
            {

            }

            public void OnRestorePurchasesComplete()
            {

            }
        }
    }
}
