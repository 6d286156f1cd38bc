// Stand-in for Unity IAP: why store initialisation or a purchase failed.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelledPurchase,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }
}
