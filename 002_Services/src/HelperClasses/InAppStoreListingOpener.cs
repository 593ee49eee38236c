/*
 * Opens the Google Play listing built from the fetched app identifier. The launch is not awaited,
 * so the call returns at once.
 */
using System;
using Xamarin.Essentials;

namespace Services.HelperClasses
{
    public class InAppStoreListingOpener : IInAppStoreListingOpener
    {
        private readonly IAppIdentifierFetcher _appIdentifierFetcher;

        public InAppStoreListingOpener(IAppIdentifierFetcher appIdentifierFetcher)
        {
            _appIdentifierFetcher = appIdentifierFetcher;
        }

        public void OpenStoreListing()
        {
            Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=" + _appIdentifierFetcher.Identifier()));
        }
    }
}
