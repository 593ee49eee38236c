/*
 * Builds the compiled XAML page, then gives it a new ForgotPasswordPageViewModel as its binding
 * context.
 */
using TheInstructor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        private ForgotPasswordPageViewModel _viewModel;
        public ForgotPasswordPage()
        {
            InitializeComponent();

            _viewModel = new ForgotPasswordPageViewModel();

            // XAML bindings without their own source resolve against this view model once it is
            // set here.
            BindingContext = _viewModel;
        }
    }
}
