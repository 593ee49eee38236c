/*
 * Sets up a Xamarin.Forms page from its compiled XAML and binds it to a new view model; field
 * initializers obtain auth, logged-in-user and error-tracking services from the factory before the
 * constructor runs.
 */
using TheInstructor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage
    {
        private LoginPageViewModel _viewModel;
        
        private readonly Services.HelperClasses.Firebase.IFirebaseAuthHelper _firebaseHelper =
            Factory.FirebaseAuthHelper();
        
        private readonly Services.HelperClassesForDataServices.ILoggedInUserServices _loggedInUserServices =
            Factory.LoggedInUserServices();

        private readonly Services.HelperClasses.IErrorTracker _errorTracker = Factory.ErrorTracker();
        
        public LoginPage()
        {
            InitializeComponent();

            _viewModel = new LoginPageViewModel();

            // Set after InitializeComponent, so the bindings declared in the XAML resolve against
            // this view model.
            BindingContext = _viewModel;
        }
    }
}
