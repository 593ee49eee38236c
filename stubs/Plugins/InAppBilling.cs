// Stand-in for Plugin.InAppBilling (the app store's billing service). It answers unpaid: the store
// holds no purchases and a purchase does not complete. Only a test's own call to RecordPurchase
// puts a purchase on the account.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public enum ItemType { InAppPurchase, Subscription }

    public enum PurchaseState { Unknown, Purchased, Canceled, Refunded, Failed, Pending }

    public enum PurchaseError { BillingUnavailable, DeveloperError, ItemUnavailable, GeneralError, UserCancelled, AppStoreUnavailable, PaymentNotAllowed, PaymentInvalid }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string TransactionIdentifier { get; set; }
        public string ProductId { get; set; }
        public PurchaseState State { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error) : base("Billing: " + error) => PurchaseError = error;
        public PurchaseError PurchaseError { get; }
    }

    public class CrossInAppBilling
    {
        private static readonly List<InAppBillingPurchase> Purchases = new List<InAppBillingPurchase>();

        public static bool IsSupported => true;
        public static CrossInAppBilling Current { get; } = new CrossInAppBilling();

        /// <summary>For tests only: puts a completed purchase of the product on the account.</summary>
        public static void RecordPurchase(string productId) => Purchases.Add(new InAppBillingPurchase
        {
            Id = Guid.NewGuid().ToString(), TransactionIdentifier = Guid.NewGuid().ToString(),
            ProductId = productId, State = PurchaseState.Purchased
        });

        /// <summary>For tests only: how a purchase fails; by default the store's billing is unavailable.</summary>
        public static PurchaseError PurchaseFailure { get; set; } = PurchaseError.BillingUnavailable;

        /// <summary>For tests only: empties the account again.</summary>
        public static void ClearPurchases() => Purchases.Clear();

        public Task<bool> ConnectAsync(bool enablePendingPurchases = true) => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) =>
            Task.FromResult<IEnumerable<InAppBillingPurchase>>(Purchases.ToList());

        /// <summary>No purchase completes here: it fails with PurchaseFailure.</summary>
        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null) =>
            throw new InAppBillingPurchaseException(PurchaseFailure);

        public Task<IEnumerable<(string Id, bool Success)>> FinalizePurchaseAsync(params string[] transactionIdentifier) =>
            Task.FromResult(transactionIdentifier.Select(id => (id, Purchases.Any(p => p.TransactionIdentifier == id))));
    }
}
