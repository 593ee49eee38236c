/*
 * Xamarin.Forms page whose single view model instance is created with the page, bound for XAML,
 * and notified each time the page appears.
 */
using TheInstructor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ImportClientsPage : ContentPage
	{
        ImportClientsViewModel _viewModel;

        public ImportClientsPage()
		{
			InitializeComponent();
            BindingContext = _viewModel = new ImportClientsViewModel();
		}

        protected async override void OnAppearing()
        {
            // Xamarin calls OnAppearing on every showing, not just the first.
            _viewModel.OnAppearing();
        }
	}
}
