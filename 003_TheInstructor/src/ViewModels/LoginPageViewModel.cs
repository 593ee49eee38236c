/*
 * Drives the sign-in screen. On creation it tries to sign in a saved user. The login command trims
 * and validates the typed credentials, authenticates them, checks that the address is verified,
 * and then stores the credentials and opens the main flyout page. The register and forgot-password
 * commands push their pages onto the current navigation stack. The success paths replace
 * Application.Current.MainPage instead of pushing, so the login page leaves the stack. Failures go
 * to the error tracker, and the login path also shows them to the user in an alert.
 */
using System;
using System.Windows.Input;
using Services.HelperClasses;
using Services.HelperClasses.Firebase;
using Services.HelperClassesForDataServices;
using TheInstructor.Views;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class LoginPageViewModel : BaseViewModel
    {
        private ICommand _loginButtonClicked;

        private ICommand _registerButtonClicked;

        private ICommand _forgotPasswordButtonClicked;

        private string _email;

        private string _password;
        
        private string _name;
        
        private IFirebaseAuthHelper _firebaseHelper = Factory.FirebaseAuthHelper();
        
        private ILoginValidator _loginValidator = Factory.LoginValidator();

        private ILoggedInUserServices _loggedInUserServices = Factory.LoggedInUserServices();
        
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();

        public LoginPageViewModel()
        {
            LoginButton_Clicked = new Command(LoginCommand);
            RegisterButton_Clicked = new Command(RegisterCommand);
            ForgotPasswordButton_Clicked = new Command(ForgotPasswordCommand);

            // This call is not awaited, because a constructor cannot await. Construction finishes
            // first, and MainPage is replaced later only if the saved user authenticates.
            CheckIfUserExistsInDbAndAuthenticate();
        }

        /// <summary>
        /// Auto sign-in: when a stored user authenticates, MainPage becomes a new NavigationPage
        /// rooted at the flyout page. Otherwise nothing changes and the login form stays. Any
        /// exception is only tracked, so a failed auto sign-in is silent.
        /// </summary>
        private async void CheckIfUserExistsInDbAndAuthenticate()
        {
            try
            {
                bool savedUserSuccess = await _firebaseHelper.IfUserSavedAndAuthenticationSuccess();

                if (savedUserSuccess)
                {
                    FlyoutPageMaster flyoutPage = new FlyoutPageMaster();
                    Application.Current.MainPage = new NavigationPage(flyoutPage);
                }
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }
        }

        private async void ForgotPasswordCommand()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ForgotPasswordPage());
        }

        private async void RegisterCommand()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new RegisterPage());
        }

        private async void LoginCommand()
        {
            // Null or empty input becomes "" and other input is trimmed. So an Email of "   "
            // reaches the validator as "" and gets its empty-email message.
            string entryEmail = string.IsNullOrEmpty(Email) ? "" : Email.Trim();
            string entryPassword = string.IsNullOrEmpty(Password) ? "" : Password.Trim();

            string message = _loginValidator.ValidationMessage(entryEmail, entryPassword);

            // An empty message means validation passed; any other text is shown as the reason for
            // failure.
            if (string.IsNullOrEmpty(message))
            {
                try
                {
                    bool loginSuccess = await _firebaseHelper.AuthenticateUser(entryEmail, entryPassword);

                    if (loginSuccess)
                    {
                        // Authentication alone does not let the user in. An unverified address
                        // gets the activation alert and a fresh verification email instead.
                        var verified = _firebaseHelper.EmailIsVerified();

                        if (verified)
                        {
                            // Not awaited; it runs on its own and replaces MainPage when it
                            // finishes.
                            SaveUserCredentialsAndNavigateToMain();
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Activation Required",
                                ActivationRequiredMessage(), "OK");

                            // The email is sent only after the user dismisses the alert, because
                            // the alert is awaited first.
                            _firebaseHelper.SendEmailVerification();
                        }
                    }
                    else
                    {
                        // A false result without an exception means the credentials were rejected,
                        // so a fixed message is shown instead of a server message.
                        await Application.Current.MainPage.DisplayAlert("Login Failed",
                            "Your login attempt was unsuccessful. Please check login details and try again. Thank you.",
                            "OK");
                    }
                }
                catch (Exception ex)
                {
                    _errorTracker.TrackError(ex);
                    // Exceptions from authentication are tracked and also show their own message
                    // to the user.
                    await Application.Current.MainPage.DisplayAlert("Login Failed", ex.Message, "OK");
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Login Failed", message, "OK");
            }
        }

        private static string ActivationRequiredMessage()
        {
            return
                "Please click on the link sent to your email address to activate your account (Check your junk folder)";
        }

        /// <summary>
        /// Saves the signed-in user's trimmed email and the password through the logged-in-user
        /// service, then opens the flyout page. Navigation happens even when saving throws; the
        /// error is only tracked. Email cannot be null here, because this runs only after
        /// validation accepted a non-empty address.
        /// </summary>
        private async void SaveUserCredentialsAndNavigateToMain()
        {
            try
            {
                await _loggedInUserServices.SaveAuthenticatedUser(Email.Trim(), Password);
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }

            FlyoutPageMaster flyoutPage = new FlyoutPageMaster();
            Application.Current.MainPage = new NavigationPage(flyoutPage);
        }

        public ICommand LoginButton_Clicked
        {
            get => _loginButtonClicked;
            set
            {
                // All the command properties use this pattern: setting the instance already held
                // returns early, so PropertyChanged is raised only for a real change.
                if (Equals(_loginButtonClicked, value))
                {
                    return;
                }

                _loginButtonClicked = value;
                OnPropertyChanged(nameof(LoginButton_Clicked));
            }
        }

        public ICommand RegisterButton_Clicked
        {
            get => _registerButtonClicked;
            set
            {
                if (Equals(_registerButtonClicked, value))
                {
                    return;
                }

                _registerButtonClicked = value;
                OnPropertyChanged(nameof(RegisterButton_Clicked));
            }
        }

        public ICommand ForgotPasswordButton_Clicked
        {
            get => _forgotPasswordButtonClicked;
            set
            {
                if (Equals(_forgotPasswordButtonClicked, value))
                {
                    return;
                }

                _forgotPasswordButtonClicked = value;
                OnPropertyChanged(nameof(ForgotPasswordButton_Clicked));
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                // Ordinal comparison, so a value that differs only in letter case still counts as
                // a change and notifies bindings.
                if (string.Equals(_email, value, StringComparison.Ordinal))
                {
                    return;
                }

                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal))
                {
                    return;
                }

                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
    }
}
