/*
 * Declares one parameterless operation that returns the trial period's length in days.
 */
namespace Services.HelperClasses.InAppBillingHelpers
{
    public interface ITrialPeriodNumberOfDaysFetcher
    {
        int TrialPeriodDays();
    }
}
