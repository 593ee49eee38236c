/*
 * Counts the whole trial days left: the trial length minus the days elapsed since the stored
 * install date.
 */
using System.Threading.Tasks;
using Services.HelperClassesForDataServices;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public class TrialDaysRemaining : ITrialDaysRemaining
    {
        private readonly ITrialPeriodNumberOfDaysFetcher _trialPeriodNumberOfDaysFetcher;
        private readonly IApplicationDataServices _applicationDataServices;
        private readonly IDateTimeNowFetcher _dateTimeNowFetcher;

        public TrialDaysRemaining(ITrialPeriodNumberOfDaysFetcher trialPeriodNumberOfDaysFetcher,
            IApplicationDataServices applicationDataServices, IDateTimeNowFetcher dateTimeNowFetcher)
        {
            _trialPeriodNumberOfDaysFetcher = trialPeriodNumberOfDaysFetcher;
            _applicationDataServices = applicationDataServices;
            _dateTimeNowFetcher = dateTimeNowFetcher;
        }

        public async Task<int> DaysRemaining()
        {
            var trialPeriodDays = _trialPeriodNumberOfDaysFetcher.TrialPeriodDays();
            // Reading the install date creates the application row if none exists yet.
            var applicationStartDate =
                await _applicationDataServices.GetApplicationInstallDate();
            // The cast truncates toward zero. With 90 trial days, 10.5 days elapsed gives 79, and
            // 90.5 days elapsed gives -0.5, which becomes 0. The result only goes negative once a
            // full day has passed after the trial.
            return (int)(trialPeriodDays - (_dateTimeNowFetcher.Now() - applicationStartDate)
                       .TotalDays);
        }
    }
}
