/*
 * Supplies the fixed trial length of 90 days used by TrialDaysRemaining.
 */
namespace Services.HelperClasses.InAppBillingHelpers
{
    public class TrialPeriodNumberOfDaysFetcher : ITrialPeriodNumberOfDaysFetcher
    {
        public int TrialPeriodDays()
        {
            return 90;
        }
    }
}
