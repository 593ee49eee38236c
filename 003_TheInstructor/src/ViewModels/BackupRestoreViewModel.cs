/*
 * Runs the backup and restore page. The constructor binds the two commands and starts a trial and
 * subscription check, which can lead the user to a purchase or off the page. Each command takes
 * the same path: it ignores the tap while IsBusyVisible is set, stops unless IsLoginRequired
 * returns false, asks for confirmation, and then calls the Firebase database helper with
 * IsBusyVisible raised. IsBusyVisible is the one shared state: it drives the bound busy indicator
 * and also keeps a second operation from starting while one runs. Failures go to the error tracker
 * and are shown in an alert.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Services.HelperClasses;
using Services.HelperClasses.Firebase;
using Services.HelperClasses.InAppBillingHelpers;
using TheInstructor.Views;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class BackupRestoreViewModel : BaseViewModel
    {
        private readonly IFireBaseDatabaseHelper _databaseHelper = Factory.FireBaseDatabaseHelper();
        private readonly IFirebaseAuthHelper _firebaseHelper = Factory.FirebaseAuthHelper();
        private readonly ITrialPeriodNumberOfDaysFetcher _trialPeriodNumberOfDaysFetcher = Factory.TrialPeriodNumberOfDaysFetcher();
        private readonly IPurchaseMaker _purchaseMaker = Factory.PurchaseMaker();
        private readonly ISubscriptionChecker _subscriptionChecker = Factory.SubscriptionChecker();
        private readonly ITrialDaysRemaining _trialDaysRemaining = Factory.TrialDaysRemaining();
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private bool _isBusyVisible;
        private bool _trialPeriodMessageVisible;

        public BackupRestoreViewModel()
        {
            BackupClick = new Command(BackupDatabase);
            RestoreClick = new Command(RestoreDatabase);
            IsBusyVisible = false;
            // The check runs fire-and-forget, so the constructor returns before any dialog
            // appears. Its outcome reaches the page only through TrialPeriodMessageVisible, alerts
            // and navigation.
            CheckTrialPeriod();
        }

        private async void CheckTrialPeriod()
        {
            var daysLeft = await _trialDaysRemaining.DaysRemaining();
            // The message shows only while trial days remain: 3 days left gives true, while 0 or a
            // negative count gives false.
            TrialPeriodMessageVisible = daysLeft > 0;
            // When the checker reports that no subscription is needed or the trial is still
            // running, the page stays usable and nothing more is asked.
            var canContinue = await _subscriptionChecker.SubscriptionCheckNotRequiredOrInTrialPeriod();
            if (canContinue)
            {
                return;
            }
            var trialPeriodDays = _trialPeriodNumberOfDaysFetcher.TrialPeriodDays();
            var result =
                await Application.Current.MainPage.DisplayAlert("Confirm",
                    $"Your trial period of {trialPeriodDays} days has expired and you do not have an active subscription, to continue you must have an active subscription, " +
                    "click okay to see more info or cancel to go back", "Ok", "Cancel");
            // Choosing Cancel pops this page off the main page's navigation stack.
            if (!result)
            {
                await Application.Current.MainPage.Navigation.PopAsync();
                return;
            }
            var message = await _purchaseMaker.MakePurchase();
            // A null or empty message from the purchase maker counts as success and the user stays
            // on the page. Any other text is shown as a purchase error, and then the page is
            // popped.
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
            await Application.Current.MainPage.DisplayAlert("Purchase Error", message, "Ok");
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private async void RestoreDatabase()
        {
            try
            {
                // A tap that arrives while a backup or restore is running is ignored.
                if (IsBusyVisible)
                {
                    return;
                }
                // A true result means the user either cancelled or was sent to the login page.
                // Either way the restore stops here and has to be started again after logging in.
                var loginRequired = await IsLoginRequired();
                if (loginRequired)
                {
                    return;
                }
                _eventTracker.TrackEvent("DB restore initiated");
                var result =
                    await Application.Current.MainPage.DisplayAlert("Confirm",
                        "Are you sure you want to restore from backup? Any changes which were not present at the time the backup was taken will be lost permanently",
                        "Ok", "Cancel");
                if (!result)
                {
                    return;
                }
                // The busy flag is raised only after confirmation, around the helper call alone.
                // It is lowered before the success alert, so the indicator is gone when the
                // message appears.
                IsBusyVisible = true;
                await _databaseHelper.RestoreDatabaseBackup();
                IsBusyVisible = false;
                await Application.Current.MainPage.DisplayAlert("Restore Success",
                    "Data from backup has been restored successfully",
                    "OK");
            }
            catch (Exception exception)
            {
                // Lowering the flag here keeps a failed restore from leaving the indicator on and
                // every later tap ignored by the guard above.
                IsBusyVisible = false;
                _errorTracker.TrackError(exception);
                await Application.Current.MainPage.DisplayAlert("Restore Failed", "Error: " + exception.Message, "OK");
            }
        }

        private async void BackupDatabase()
        {
            try
            {
                if (IsBusyVisible)
                {
                    return;
                }
                var loginRequired = await IsLoginRequired();
                if (loginRequired)
                {
                    return;
                }
                _eventTracker.TrackEvent("DB backup initiated");
                // Two dialogs run in sequence: a data consent prompt, then a confirmation that the
                // new backup replaces earlier ones. Cancelling either one ends the command before
                // the helper is called.
                var result =
                   await Application.Current.MainPage.DisplayAlert("Data Consent",
                       "We will encrypt this apps database, which includes some your personal data related to the functions of this app such as student contact information and upload it to our secure server. Do you wish to continue?",
                       "Ok", "Cancel");
                if (!result)
                {
                    return;
                }
                result =
                    await Application.Current.MainPage.DisplayAlert("Confirm",
                        "Are you sure you want to create a backup? All previous backups will be replaced with this backup",
                        "Ok", "Cancel");
                if (!result)
                {
                    return;
                }
                IsBusyVisible = true;
                var success = await _databaseHelper.InsertDatabaseBackup();
                IsBusyVisible = false;
                // A false result from the helper ends the command without the success alert.
                if (!success)
                {
                    return;
                }
                await Application.Current.MainPage.DisplayAlert("Backup Success",
                    "Data backup has been created successfully",
                    "OK");
            }
            catch (Exception exception)
            {
                // Reset for the same reason as in the restore path, so the guard does not block
                // later taps.
                IsBusyVisible = false;
                _errorTracker.TrackError(exception);
                await Application.Current.MainPage.DisplayAlert("Backup Failed", "Error: " + exception.Message, "OK");
            }
        }

        /// <summary>
        /// Returns false only when the Firebase user is both authenticated and email-verified. In
        /// every other case it returns true: when the user cancels the prompt, and also after it
        /// pushes the LoginPage. The caller therefore always stops, and the user must retry after
        /// logging in. An unauthenticated user gets the login prompt, and an authenticated but
        /// unverified user gets the verification prompt. Both lead to the same LoginPage.
        /// </summary>
        public async Task<bool> IsLoginRequired()
        {
            var result = true;
            var isAuthenticated = _firebaseHelper.IsAuthenticated();
            var emailIsVerified = _firebaseHelper.EmailIsVerified();
            if (isAuthenticated && emailIsVerified)
            {
                return false;
            }
            if (isAuthenticated == false)
            {
                var alertResult = await Application.Current.MainPage.DisplayAlert("Login required",
                    "Please register or login to use this feature so that the backup file can be linked to your account. Thank you.",
                    "Ok", "Cancel");	
                if (!alertResult)
                {
                    return true;
                }
                await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
            }
            else if (isAuthenticated && !emailIsVerified)
            {
                var alertResult = await Application.Current.MainPage.DisplayAlert("Email Verification Required",
                    "Please check your email inbox or junk mail to verify your registered account. Then you can login. Thank you.",
                    "Ok", "Cancel");
                if (!alertResult)
                {
                    return true;
                }
                await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
            }
            return result;
        }

        public ICommand BackupClick { get; }
        public ICommand RestoreClick { get; }

        /// <summary>
        /// Assigning the current value is ignored, so PropertyChanged fires only on a real change.
        /// The commands read this flag as their re-entrancy guard.
        /// </summary>
        public bool IsBusyVisible
        {
            get => _isBusyVisible;
            set
            {
                if (_isBusyVisible == value)
                {
                    return;
                }
                _isBusyVisible = value;
                OnPropertyChanged(nameof(IsBusyVisible));
            }
        }

        public bool TrialPeriodMessageVisible
        {
            get => _trialPeriodMessageVisible;
            set
            {
                if (_trialPeriodMessageVisible == value)
                {
                    return;
                }
                _trialPeriodMessageVisible = value;
                OnPropertyChanged(nameof(TrialPeriodMessageVisible));
            }
        }
    }
}
