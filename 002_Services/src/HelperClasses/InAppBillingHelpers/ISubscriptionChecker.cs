/*
 * Declares one asynchronous boolean check that combines "subscription check not required" with "in
 * trial period".
 */
using System.Threading.Tasks;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public interface ISubscriptionChecker
    {
        Task<bool> SubscriptionCheckNotRequiredOrInTrialPeriod();
    }
}
