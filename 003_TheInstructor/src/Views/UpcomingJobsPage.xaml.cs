/*
 * Xamarin.Forms page whose XAML layout is compiled at build time and loaded by its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpcomingJobsPage : ContentPage
    {
        public UpcomingJobsPage()
        {
            InitializeComponent();
        }
    }
}
