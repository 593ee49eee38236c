/*
 * Code-behind for a backup and restore page: the constructor makes a new BackupRestoreViewModel
 * the page's binding context, and a tap handler opens a web address, chosen by platform, through
 * the system launcher.
 */
using System;
using TheInstructor.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackupRestorePage : ContentPage
    {
        BackupRestoreViewModel _viewModel;

        
        public BackupRestorePage()
        {
            InitializeComponent();
            _viewModel = new BackupRestoreViewModel();
            BindingContext = _viewModel;
        }


        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Platforms other than Android and iOS match neither branch, so the tap does
                // nothing there.
                if (Device.RuntimePlatform == "Android")
                {
                    await Launcher.OpenAsync(new Uri("https://privacy.example/android-policy"));
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    await Launcher.OpenAsync(new Uri("https://privacy.example/ios-policy"));
                }
            }
            catch (Exception ex)
            {
                // Launch failures are caught so they never escape the async void handler.
                string strException = ex.Message;
            }
        }
    }
}
