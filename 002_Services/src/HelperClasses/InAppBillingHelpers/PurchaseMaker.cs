/*
 * Buys the subscription through the in-app billing plugin and reports the outcome as a string for
 * the user, empty on success. The flow checks platform support, connects, and buys the product id
 * from the fetcher. On a Purchased result it hands the purchase to the finalizer and retries when
 * the finalizer reports failure. Store errors become friendly messages, other exceptions pass on
 * their own text, and once a connection is attempted it is closed on every path.
 */
using System;
using System.Threading.Tasks;
using Plugin.InAppBilling;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public class PurchaseMaker : IPurchaseMaker
    {
        private readonly IErrorTracker _errorTracker;
        private readonly IEventTracker _eventTracker;
        private readonly IProductIdFetcher _productIdFetcher;
        private readonly IPurchaseFinalizer _purchaseFinalizer;

        public PurchaseMaker(
            IErrorTracker errorTracker,
            IEventTracker eventTracker,
            IProductIdFetcher productIdFetcher,
            IPurchaseFinalizer purchaseFinalizer)
        {
            _errorTracker = errorTracker;
            _eventTracker = eventTracker;
            _productIdFetcher = productIdFetcher;
            _purchaseFinalizer = purchaseFinalizer;
        }

        /// <summary>
        /// Returns an empty string only when the purchase completes (Purchased). Any other value is
        /// a message for the user.
        /// </summary>
        public async Task<string> MakePurchase()
        {
            _eventTracker.TrackEvent("Making purchase of subscription");

			var message = string.Empty;

			// Checked before CrossInAppBilling.Current is touched, so an unsupported platform
			// returns without any connect or disconnect.
			if (!CrossInAppBilling.IsSupported)
            {
                message = "In App Billing not supported";
                _errorTracker.TrackError(new Exception(message));
                return message;
            }

			var billing = CrossInAppBilling.Current;
			try
			{
				
				if (!await billing.ConnectAsync(true))
				{
					message = "You are offline or can't connect, please try again later";
					return message;
				}

				var productId = _productIdFetcher.GetProductId();
				var purchase = await billing.PurchaseAsync(productId, ItemType.Subscription, null);

				// A null result and any state other than Purchased both count as not bought.
				if (purchase == null || purchase.State != PurchaseState.Purchased)
				{
					message = "Did not purchase";
				}
				else
				{
                    // Exceptions thrown during finalization land in the general catch below, so
                    // the user then sees that exception's text even though the store purchase went
                    // through.
                    await FinalizePurchase(purchase);
				}
			}
			catch (InAppBillingPurchaseException purchaseEx)
			{
				// Purchase errors not listed here, such as the user cancelling, did not purchase either.
				switch (purchaseEx.PurchaseError)
				{
					case PurchaseError.AppStoreUnavailable:
						message = "Currently the app store seems to be unavailable. Try again later.";
						break;
					case PurchaseError.BillingUnavailable:
						message = "Billing seems to be unavailable, please try again later.";
						break;
					case PurchaseError.PaymentInvalid:
						message = "Payment seems to be invalid, please try again.";
						break;
					case PurchaseError.PaymentNotAllowed:
						message = "Payment does not seem to be enabled/allowed, please try again.";
						break;
					default:
						message = "Did not purchase";
						break;
				}
                // This catch must stay ahead of the general one, or store errors would take the
                // raw ex.Message path instead of these messages.
                _errorTracker.TrackError(purchaseEx);
			}
			catch (Exception ex)
			{
                _errorTracker.TrackError(ex);
				// Unexpected failures show their exception text to the user unchanged.
				message = ex.Message;
			}
			finally
			{
				await billing.DisconnectAsync();
			}

            return message;
        }

        /// <summary>
        /// Calls the finalizer once and, on failure, up to three more times, stopping at the first
        /// success, so there are at most four calls in all. If every call fails, the purchase goes
        /// to LogFailedProductFinalization.
        /// </summary>
        private async Task FinalizePurchase(InAppBillingPurchase purchase)
        {
            var success = await _purchaseFinalizer.FinalizePurchase(purchase);

            if (!success)
            {
                var maxAttempts = 3;
                
                for (var i = 0; i < maxAttempts; i++)
                {
                    success = await _purchaseFinalizer.FinalizePurchase(purchase);
                    if (success)
                    {
                        break;
                    }
                }

                if (!success)
                {
                    LogFailedProductFinalization(purchase);
                }
            }
        }

        private void LogFailedProductFinalization(InAppBillingPurchase purchase)
        {
        }
    }
}
