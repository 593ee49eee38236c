/*
 * Page with two click handlers that each open the device's share sheet carrying an app store link,
 * one for Google Play and one for the Apple App Store.
 */
using System;

using TheInstructor.ViewModels;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShareAppPage : ContentPage
	{
		public ShareAppPage ()
		{
			// Builds the controls declared in the page's XAML, so it must run before any of them
			// is used.
			InitializeComponent ();
		}

        /// <summary>
        /// Declared async void so it fits the event handler signature while still awaiting the
        /// share sheet.
        /// </summary>
        async void OnButtonClicked(object sender, EventArgs args)
        {
            string textToShare = "https://play.google.com/store/apps/details?id=com.belrara.drivinginstructormanager";

            // The link goes in Uri rather than Text, and Title labels the share dialog.
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = textToShare,
                Title = "Please share with friends and colleagues"
            });
        }

        /// <summary>
        /// Same flow as the handler above, but shares the Apple store link.
        /// </summary>
        async void OnButtonClickedApple(object sender, EventArgs args)
        {
            string textToShare = "https://apps.apple.com/gb/app/driving-instructor-lessons/id6454269957";

            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = textToShare,
                Title = "Please share with friends and colleagues"
            });
        }
    }
}
