/*
 * Shows one client in tabs, bound to a view model built from that client; each time the page
 * appears it reloads defaults for the client's id.
 */
using TheInstructor.DataServices.Domain;
using TheInstructor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientDetailTabbedPage : TabbedPage
    {
        private ClientDetailTabbedViewModel _viewModel;
        private ClientDataModel _model;

        public ClientDetailTabbedPage(ClientDataModel model)
        {
            InitializeComponent();
            _model = model;
            _viewModel = new ClientDetailTabbedViewModel(_model);

            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, not only the first, so returning to the page loads
            // again.
            _viewModel.LoadDefaults(_model.Id);
        }
    }
}
