/*
 * Creates the dashboard tabs with a fresh view model as binding context and has it load its
 * defaults every time the page appears, not only the first time.
 */
using TheInstructor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardTabbedPage : TabbedPage
    {
        private readonly DashboardViewModel _viewModel;

        public DashboardTabbedPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = new DashboardViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.LoadDefaults();
        }
    }
}
