/*
 * Backs a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardTab3Page : ContentPage
    {
        public DashboardTab3Page()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
