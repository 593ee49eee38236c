/*
 * Declares one asynchronous operation that returns a count of remaining days as an integer.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses.InAppBillingHelpers
{
	public interface IFeedbackNonHarassmentPeriodChecker
	{
        Task<int> DaysRemaining();
	}
}
