/*
 * Declares one parameterless operation that returns a product identifier string.
 */
namespace Services.HelperClasses.InAppBillingHelpers
{
	public interface IProductIdFetcher
	{
        string GetProductId();
	}
}
