/*
 * Declares one parameterless void operation that opens the store listing.
 */
namespace Services.HelperClasses
{
    public interface IInAppStoreListingOpener
    {
        void OpenStoreListing();
    }
}
