/*
 * Works out how many whole days are left in a two-day period counted from the stored install date,
 * taking the current time from the injected clock.
 */
using System;
using System.Threading.Tasks;
using Services.HelperClassesForDataServices;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public class FeedbackNonHarassmentPeriodChecker : IFeedbackNonHarassmentPeriodChecker
    {
        private readonly IApplicationDataServices _applicationDataServices;
        private readonly IDateTimeNowFetcher _dateTimeNowFetcher;

        public FeedbackNonHarassmentPeriodChecker(
            IApplicationDataServices applicationDataServices,
            IDateTimeNowFetcher dateTimeNowFetcher)
        {
            _applicationDataServices = applicationDataServices;
            _dateTimeNowFetcher = dateTimeNowFetcher;
        }

        public async Task<int> DaysRemaining()
        {
            var nonHarassmentPeriod = 2;

            var installDate = await _applicationDataServices.GetApplicationInstallDate();

            // Elapsed days are fractional and the int cast truncates toward zero: installed 0.5
            // days ago gives 1.5, so 1; installed 3.25 days ago gives -1.25, so -1. The result
            // goes negative once the period is over.
            return (int) (nonHarassmentPeriod - (_dateTimeNowFetcher.Now() - installDate).TotalDays);
        }
    }
}
