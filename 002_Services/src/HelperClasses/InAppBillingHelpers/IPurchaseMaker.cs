/*
 * Declares one asynchronous, parameterless purchase operation whose outcome comes back as a
 * string.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses.InAppBillingHelpers
{
	public interface IPurchaseMaker
	{
        Task<string> MakePurchase();
	}
}
