/*
 * Decides whether the subscription needs checking: never while trial days remain, otherwise only
 * once the renew date has passed, as reported by the renew-date checker.
 */
using System;
using System.Threading.Tasks;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public class SubscriptionCheckRequiredChecker : ISubscriptionCheckRequiredChecker
    {
        private readonly ISubscriptionRenewDateChecker _subscriptionRenewDateChecker;
        private readonly ITrialDaysRemaining _trialDaysRemaining;

        public SubscriptionCheckRequiredChecker(
            ISubscriptionRenewDateChecker subscriptionRenewDateChecker,
            ITrialDaysRemaining trialDaysRemaining)
        {
            _subscriptionRenewDateChecker = subscriptionRenewDateChecker;
            _trialDaysRemaining = trialDaysRemaining;
        }
        
        public async Task<bool> SubscriptionCheckIsRequired()
        {
            // Zero or negative remaining days both fall through to the expiry check.
            if (await _trialDaysRemaining.DaysRemaining() > 0)
            {
                return false;
            }

            return await _subscriptionRenewDateChecker.DateHasExpired();
        }
    }
}
