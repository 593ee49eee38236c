/*
 * Decides whether the stored subscription check date has passed, taking the date from
 * IApplicationDataServices and the current time from IDateTimeNowFetcher.
 */
using System.Threading.Tasks;
using Services.HelperClassesForDataServices;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public class SubscriptionRenewDateChecker : ISubscriptionRenewDateChecker
    {
        private readonly IApplicationDataServices _applicationDataServices;
        private readonly IDateTimeNowFetcher _dateTimeNowFetcher;

        public SubscriptionRenewDateChecker(IApplicationDataServices applicationDataServices,
            IDateTimeNowFetcher dateTimeNowFetcher)
        {
            _applicationDataServices = applicationDataServices;
            _dateTimeNowFetcher = dateTimeNowFetcher;
        }

        public async Task<bool> DateHasExpired()
        {
            var dateSubscriptionNeedToCheck =
                await _applicationDataServices.GetSubscriptionNextCheckDate();

            // A missing date counts as expired, so an application row that has never had
            // SubscriptionEndDate set returns true.
            if (dateSubscriptionNeedToCheck == null)
            {
                return true;
            }

            var dateTimeNow = _dateTimeNowFetcher.Now();
            // The comparison is strictly earlier than now, so a date equal to now has not yet
            // expired.
            return dateSubscriptionNeedToCheck < dateTimeNow;
        }
    }
}
