/*
 * Backs the forgot-password page. The user enters an email, which is trimmed and checked by a
 * validator. If it passes, a password-reset email is requested through the Firebase auth helper
 * and the login page is opened. Validation and sending problems are shown in an alert titled
 * "Password Reset Failed", and send errors are also tracked. A second command just opens the login
 * page, and both commands are created in the constructor and exposed as ICommand properties.
 */
using System;
using System.Windows.Input;
using Services.HelperClasses;
using Services.HelperClasses.Firebase;
using TheInstructor.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class ForgotPasswordPageViewModel : BaseViewModel
    {

        public ForgotPasswordPageViewModel()
        {
            LoginButton_Clicked = new Command(LoginCommand);
            ForgotPasswordButton_Clicked = new Command(ForgotPasswordCommand);
        }

        private async void ForgotPasswordCommand()
        {
            // A null Email becomes empty so the validator gets a non-null string, and spaces
            // around the address are removed.
            string entryEmail = string.IsNullOrEmpty(Email) ? "" : Email.Trim();
            var validationMessage = await _forgotPasswordValidator.ValidationMessage(entryEmail);
            // An empty validation message means the email is acceptable; any other text is shown
            // as the reason.
            if (string.IsNullOrEmpty(validationMessage))
            {
                try
                {
                    // Exceptions raised here, by the alert or by navigation are tracked and their
                    // message is shown to the user.
                    _firebaseHelper.SendForgotPasswordEmail(entryEmail);
                    await Application.Current.MainPage.DisplayAlert("Reset Password", "Please click on the link sent to your email address to reset your password", "OK");
                    // Pushes a new LoginPage on top of this one, so this page stays on the
                    // navigation stack below it.
                    await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
                }
                catch (Exception x)
                {
                    _errorTracker.TrackError(x);
                    await Application.Current.MainPage.DisplayAlert("Password Reset Failed", x.Message, "OK");
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Password Reset Failed", validationMessage, "OK");
            }

        }

        private async void LoginCommand()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
        }

        private ICommand loginButtonClicked;
        private ICommand forgotPasswordButtonClicked;
        /// <summary>
        /// Field initializers run before the constructor body, so these helpers exist before either
        /// command can fire.
        /// </summary>
        private IFirebaseAuthHelper _firebaseHelper = Factory.FirebaseAuthHelper();
        private IForgotPasswordValidator _forgotPasswordValidator = Factory.ForgotPasswordValidator();
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private string email;

        public ICommand LoginButton_Clicked
        {
            get => loginButtonClicked;
            set
            {
                if (Equals(loginButtonClicked, value))
                    return;

                loginButtonClicked = value;
                OnPropertyChanged();
            }
        }

        public ICommand ForgotPasswordButton_Clicked
        {
            get => forgotPasswordButtonClicked;
            set
            {
                if (Equals(forgotPasswordButtonClicked, value))
                    return;

                forgotPasswordButtonClicked = value;
                OnPropertyChanged();
            }
        }

        public string Email {
            get => email;
            set
            {
                if (string.Equals(email, value, StringComparison.Ordinal))
                    return;

                email = value;
                OnPropertyChanged();
            }
        }
    }
}
