/*
 * Declares one asynchronous boolean check of whether the subscription is already purchased.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public interface IPurchaseChecker
    {
        Task<bool> SubscriptionIsAlreadyPurchased();
    }
}
