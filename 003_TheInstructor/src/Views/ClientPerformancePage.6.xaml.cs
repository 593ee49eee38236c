using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientPerformancePage : ContentPage
    {

        /// <summary>
        /// Code-behind only builds the XAML-defined view; manoeuvre sections live in markup.
        /// </summary>
        public ClientPerformancePage()
        {
            // Must run first, before anything touches controls declared in XAML.
            InitializeComponent();
        }
    }
}
