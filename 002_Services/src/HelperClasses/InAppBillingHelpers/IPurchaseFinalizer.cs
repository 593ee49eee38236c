/*
 * Declares one asynchronous operation that finalizes an InAppBilling purchase and reports success
 * as a boolean.
 */
using System.Threading.Tasks;
using Plugin.InAppBilling;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public interface IPurchaseFinalizer
    {
        Task<bool> FinalizePurchase(InAppBillingPurchase purchase);
    }
}
