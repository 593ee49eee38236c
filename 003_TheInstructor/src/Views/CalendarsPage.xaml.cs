/*
 * Code-behind for a XAML page that builds its compiled layout and exposes the page's schedule
 * control to outside code.
 */
using TheInstructor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarsPage : ContentPage
    {
        public CalendarsPage()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Returns the field generated for the XAML element named schedule, which
        /// InitializeComponent fills in the constructor.
        /// </summary>
        public Syncfusion.SfSchedule.XForms.SfSchedule Schedule => schedule;
        
        protected override void OnAppearing()
        {
        }
    }
}
