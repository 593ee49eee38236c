/*
 * Finalizes an in-app purchase by its transaction identifier with the InAppBilling plugin. It
 * reports the success flag, Item2, of the first result the plugin returns.
 */
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling;
using Services.HelperClasses.InAppBillingHelpers;

namespace TheInstructor.Droid.Dependencies
{
    public class PurchaseFinalizer : IPurchaseFinalizer
    {
        public async Task<bool> FinalizePurchase(InAppBillingPurchase purchase)
        {
            var result = await CrossInAppBilling.Current.FinalizePurchaseAsync(purchase.TransactionIdentifier);
            return result.FirstOrDefault().Item2;
        }
    }
}
