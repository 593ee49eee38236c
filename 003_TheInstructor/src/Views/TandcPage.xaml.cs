/*
 * Xamarin.Forms page whose layout comes from its paired XAML.
 */
using Xamarin.Forms;
namespace TheInstructor.Views
{
    public partial class TandcPage : ContentPage
    {
        public TandcPage()
        {
            // Builds the XAML-defined controls; run before touching them.
            InitializeComponent();
        }
    }
}
