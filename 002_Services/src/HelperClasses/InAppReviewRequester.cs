/*
 * Asks the Plugin.StoreReview service to show the platform's in-app review prompt.
 */
using System.Threading.Tasks;
using Plugin.StoreReview;

namespace Services.HelperClasses
{
    public class InAppReviewRequester : IInAppReviewRequester
    {
        public async Task RequestReview()
        {
            await CrossStoreReview.Current.RequestReview(false);
        }
    }
}
