/*
 * Declares one asynchronous operation that returns the remaining trial days as an integer.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses.InAppBillingHelpers
{
    public interface ITrialDaysRemaining
    {
        Task<int> DaysRemaining();
    }
}
