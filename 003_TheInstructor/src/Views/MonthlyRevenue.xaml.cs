/*
 * Backs a Xamarin.Forms page whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MonthlyRevenue : ContentPage
    {
        public MonthlyRevenue()
        {
            // Builds the controls declared in the XAML; they do not exist before this runs.
            InitializeComponent();
        }
    }
}
