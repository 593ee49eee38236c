/*
 * Declares one asynchronous boolean check of whether a subscription check is required.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public interface ISubscriptionCheckRequiredChecker
    {
        Task<bool> SubscriptionCheckIsRequired();
    }
}
