/*
 * Declares one parameterless void operation that moves a subscription date forward.
 */
namespace Services.HelperClasses.InAppBillingHelpers
{
	public interface ISubscriptionDateIncrementer
	{
        void Increment();
	}
}
