/*
 * Binds the feedback page to its own view model and runs the view model's text-changed command,
 * with no parameter, on each change of the message text.
 */
using TheInstructor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackPage : ContentPage
    {
        private readonly FeedbackViewModel _viewModel;

        public FeedbackPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = new FeedbackViewModel();
        }

        private void OnMessageTextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.TextChangedCommand.Execute(null);
        }
    }
}
