/*
 * Code-behind for a content page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyoutPageFlyout : ContentPage
    {      
        public FlyoutPageFlyout()
        {
            // Creates the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
