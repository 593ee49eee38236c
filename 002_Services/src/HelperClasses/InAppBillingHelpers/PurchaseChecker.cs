/*
 * Asks the store, through the in-app billing plugin, whether the subscription product is among the
 * user's purchases, and on a match calls the incrementer to move the stored subscription date
 * forward. Any failure, including no connection, yields false, and the billing connection is
 * closed on every path.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public class PurchaseChecker : IPurchaseChecker
    {
        private readonly IEventTracker _eventTracker;
        private readonly IErrorTracker _errorTracker;
        private readonly IProductIdFetcher _productIdFetcher;
        private readonly ISubscriptionDateIncrementer _subscriptionDateIncrementer;

        public PurchaseChecker(
            IEventTracker eventTracker,
            IErrorTracker errorTracker, 
            IProductIdFetcher productIdFetcher,
            ISubscriptionDateIncrementer subscriptionDateIncrementer)
        {
            _eventTracker = eventTracker;
            _errorTracker = errorTracker;
            _productIdFetcher = productIdFetcher;
            _subscriptionDateIncrementer = subscriptionDateIncrementer;
        }

        public async Task<bool> SubscriptionIsAlreadyPurchased()
        {
            _eventTracker.TrackEvent("Checking if Subscription is purchased");

            var billing = CrossInAppBilling.Current;
            try
            {
                // A failed connection returns false at once, and the finally block still runs and
                // disconnects.
                if (!await billing.ConnectAsync(true))
                {
					
                    return false;
                }
				
                var purchases = await billing.GetPurchasesAsync(ItemType.Subscription);
                var productId = _productIdFetcher.GetProductId();

                // Null purchases leave productPurchased null, which the == true test treats as not
                // purchased.
                var productPurchased = purchases?.Any(
                    p => p.ProductId == productId);

                if (productPurchased == true)
                {
                    // Only a confirmed purchase moves the subscription date. Increment returns
                    // void, so this returns true without waiting for the date to be saved.
                    _subscriptionDateIncrementer.Increment();
                    return true;
                }

                return false;
            }
            catch (InAppBillingPurchaseException iabex)
            {
                _errorTracker.TrackError(iabex);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
            finally
            {
                // Runs on every exit, including the early returns inside the try.
                await billing.DisconnectAsync();
            }

            return false;
        }
    }
}
