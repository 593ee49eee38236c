/*
 * Removes the user's account and data after a confirmation: the remote backup, then the account,
 * then the local database tables, each awaited in turn. Only when all three report true does the
 * app show a success alert and restart navigation at the login page; otherwise the user is sent to
 * log in again. IsBusyVisible both shows progress and blocks a second run.
 */
using System.Windows.Input;
using Services.HelperClasses;
using Services.HelperClasses.Firebase;
using TheInstructor.DataServices;
using TheInstructor.Views;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class UnsubscribeViewModel : BaseViewModel
    {
        private readonly IFireBaseDatabaseHelper _databaseHelper = Factory.FireBaseDatabaseHelper();
        private readonly IFirebaseAuthHelper _authHelper = Factory.FirebaseAuthHelper();
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();

        public UnsubscribeViewModel()
        {
            UnsubscribeCommand = new Command(UnsubscribeClick);
            IsBusyVisible = false;
        }

        private async void UnsubscribeClick()
        {
            // Created before the try so the success path and the catch use the same page instance.
            var loginPage = new LoginPage();
            try
            {
                // A tap while a run is in progress does nothing.
                if (IsBusyVisible)
                    return;

                _eventTracker.TrackEvent("Unsubscribe clicked");
                var shouldUnsubscribe = await Application.Current.MainPage.DisplayAlert("Unsubscribe", "Are you sure you want to unsubscribe from this app and all related services?", "Yes", "Cancel");
                if (shouldUnsubscribe == false)
                    return;

                IsBusyVisible = true;
                // Results are checked only after all three calls, so a later step still runs when
                // an earlier one returned false.
                var isBackupDeleted = await _databaseHelper.UnsubscribeUserDeleteBackup();
                var isUserUnsubscribed = await _authHelper.UnsubscribeUser();
                var databaseDeleted = await SQLiteHelper.DeleteDatabaseTables();
                IsBusyVisible = false;
                // A step that returns false ends like one that throws: alert, then the login page.
                if (isBackupDeleted && isUserUnsubscribed && databaseDeleted)
                {
                    await Application.Current.MainPage.DisplayAlert("Unsubscribe status", "You have successfully unsubscribed from this app and all its related services. Thank you.", "Ok");
                    // Replacing MainPage drops the whole navigation stack, so the user cannot go
                    // back into the app.
                    Application.Current.MainPage = new NavigationPage(loginPage);
                }
                else
                {
                    throw new System.Exception("Unsubscribe did not complete");
                }
            }
            catch (System.Exception e)
            {
                // Reset here too, since an exception from any of the three steps skips the reset
                // above.
                IsBusyVisible = false;
                _errorTracker.TrackError(e);
                await Application.Current.MainPage.DisplayAlert("Unsubscribe Failed", "For security purposes, you must login again for verification before you can attempt to Unsubscribe.", "OK");
                // Pushed rather than set as MainPage, so the current pages stay beneath the login
                // page.
                await Application.Current.MainPage.Navigation.PushAsync(loginPage);

            }
        }
        
        public ICommand UnsubscribeCommand { get; }

        private bool _isBusyVisible;
        public bool IsBusyVisible
        {
            get => _isBusyVisible;
            set
            {
                if (_isBusyVisible == value)
                    return;

                _isBusyVisible = value;
                OnPropertyChanged();
            }
        }
    }
}
