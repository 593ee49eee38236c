/*
 * Declares one asynchronous boolean check of whether a renewal date has expired.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public interface ISubscriptionRenewDateChecker
    {
        Task<bool> DateHasExpired();
    }
}
