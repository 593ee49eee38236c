/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MonthlyLessonCount : ContentPage {
        public MonthlyLessonCount() {
            // Builds the XAML-declared controls, so they are unavailable before this call.
            InitializeComponent();
        }
    }
}
