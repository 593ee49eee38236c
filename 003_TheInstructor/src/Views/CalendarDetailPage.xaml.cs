/*
 * Code-behind page whose visual content is loaded from its XAML.
 */
using Xamarin.Forms;

namespace TheInstructor.Views {
    public partial class CalendarDetailPage : ContentPage {
        public CalendarDetailPage() {
            // Must run before any XAML-named element is used.
            InitializeComponent();
        }
    }
}
