/*
 * Declares one awaitable, parameterless operation that requests an in-app review.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses
{
    public interface IInAppReviewRequester
    {
        Task RequestReview();
    }
}
