/*
 * Backs a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewCalendarPage : ContentPage
    {
        public NewCalendarPage()
        {
            // Loads the XAML layout; named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
