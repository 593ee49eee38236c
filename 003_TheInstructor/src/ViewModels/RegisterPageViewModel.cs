/*
 * Drives the registration screen. The register command trims and validates the input, including
 * agreement to the terms. It then creates the account with the typed name, tells the user to
 * activate it by email, and moves to the login page. Other commands push the login page and the
 * terms page. HasAgreedTerms is a bound flag that the validator requires to be true.
 */
using System;
using System.Windows.Input;
using Services.HelperClasses;
using Services.HelperClasses.Firebase;
using TheInstructor.DataServices.Domain;
using TheInstructor.Views;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class RegisterPageViewModel : BaseViewModel
    {
        private ICommand _loginButtonClicked;

        private ICommand _registerButtonClicked;

        private ICommand _agreeTermsButtonClicked;

        private string _email;

        private string _password;

        private string _name;

        private bool _hasAgreedTerms;

        private IFirebaseAuthHelper _firebaseHelper = Factory.FirebaseAuthHelper();

        private IRegisterValidator _registerValidator = Factory.RegisterValidator();
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();

        public RegisterPageViewModel()
        {
            LoginButton_Clicked = new Command(LoginCommand);
            RegisterButton_Clicked = new Command(RegisterCommand);
            AgreeTermsButton_Clicked = new Command(AgreeTermsCommand);
        }

        private async void RegisterCommand()
        {
            // Same handling as login: null becomes "" and other text is trimmed, so blank fields
            // reach the validator as empty.
            string entryEmail = string.IsNullOrEmpty(Email) ? "" : Email.Trim();
            string entryPassword = string.IsNullOrEmpty(Password) ? "" : Password.Trim();

            // Awaited because the validator returns a Task. It reports the first failure among
            // email, password and terms.
            string message = await _registerValidator.ValidationMessage(entryEmail, entryPassword, HasAgreedTerms);

            if (string.IsNullOrEmpty(message))
            {
                try
                {
                    // The name typed becomes the account's display name.
                    await _firebaseHelper.RegisterUser(Name, entryEmail, entryPassword);


                    // Registration succeeded. MainPage is replaced with a fresh NavigationPage
                    // rooted at a new RegisterPage, which discards the previous stack. The alert
                    // below is shown on that new page.
                    Application.Current.MainPage = new NavigationPage(new RegisterPage());

                    await Application.Current.MainPage.DisplayAlert("Activation Required",
                        "You have successfully registered! Please click on the activation link sent to your email address to activate your account", "OK");
                    
                    // Pushed after the alert is dismissed, so the login page sits on top of the
                    // new register page and going back returns to registration.
                    await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
                }
                catch (Exception ex)
                {
                    _errorTracker.TrackError(ex);
                    // Failures from the auth helper are tracked and then show the exception's own
                    // message.
                    await Application.Current.MainPage.DisplayAlert("Registration Failed", ex.Message, "OK");
                }
            }
            else
            {
                // Input that fails validation never reaches the auth helper; the validator's
                // message is shown as it is.
                await Application.Current.MainPage.DisplayAlert("Registration Failed", message, "OK");
            }
        }


        private async void LoginCommand()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
        }

        /// <summary>
        /// Only shows the terms page. Agreement is recorded through HasAgreedTerms, which this
        /// command does not change.
        /// </summary>
        private async void AgreeTermsCommand()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new TandcPage());
        }
        
        public ICommand LoginButton_Clicked
        {
            get => _loginButtonClicked;
            set
            {
                // Same-instance guard as in the other properties: an unchanged value raises no
                // PropertyChanged.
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
        public ICommand AgreeTermsButton_Clicked
        {
            get => _agreeTermsButtonClicked;
            set
            {
                if (Equals(_agreeTermsButtonClicked, value))
                {
                    return;
                }

                _agreeTermsButtonClicked = value;
                OnPropertyChanged(nameof(AgreeTermsButton_Clicked));
            }
        }
        public string Email
        {
            get => _email;
            set
            {
                // Ordinal comparison, so a change only in letter case still notifies.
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

        /// <summary>
        /// Must be true for RegisterValidator to pass. It starts false, so registration fails until
        /// something sets it.
        /// </summary>
        public bool HasAgreedTerms
        {
            get => _hasAgreedTerms;
            set
            {
                if (_hasAgreedTerms == value)
                {
                    return;
                }

                _hasAgreedTerms = value;
                OnPropertyChanged(nameof(HasAgreedTerms));
            }
        }
    }
}
