/*
 * Shows the student list page with its own view model as binding context and calls the view
 * model's OnAppearing each time the page appears.
 */
using TheInstructor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientsPage : ContentPage
    {
        private readonly ClientsViewModel _viewModel;

        public ClientsPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = new ClientsViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }
    }
}
