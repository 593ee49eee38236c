/*
 * Gates access on the subscription. It returns true without contacting the store when no check is
 * required. Otherwise it returns the store's answer on whether the subscription was purchased, and
 * a yes there also extends the local subscription date.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public class SubscriptionChecker : ISubscriptionChecker
    {
        private readonly ISubscriptionCheckRequiredChecker _subscriptionCheckRequiredChecker;
        private readonly IPurchaseChecker _purchaseChecker;

        public SubscriptionChecker(
            ISubscriptionCheckRequiredChecker subscriptionCheckRequiredChecker,
            IPurchaseChecker purchaseChecker)
        {
            _subscriptionCheckRequiredChecker = subscriptionCheckRequiredChecker;
            _purchaseChecker = purchaseChecker;
        }
        
        public async Task<bool> SubscriptionCheckNotRequiredOrInTrialPeriod()
        {
            if (!await _subscriptionCheckRequiredChecker.SubscriptionCheckIsRequired())
            {
                return true;
            }
            
            // The store is contacted only when the required-checker says a check is due.
            return await _purchaseChecker.SubscriptionIsAlreadyPurchased();
        }
    }
}
