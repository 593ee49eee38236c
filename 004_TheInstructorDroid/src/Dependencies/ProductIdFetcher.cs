/*
 * Supplies the fixed in-app billing product id through IProductIdFetcher.
 */
using Services.HelperClasses.InAppBillingHelpers;

namespace TheInstructor.Droid.Dependencies
{
    public class ProductIdFetcher : IProductIdFetcher
    {
        public string GetProductId() => "driving_instructor_manager";
    }
}
