using DataServices;
using TheInstructor.Models;
using TheInstructor.Util;
using TheInstructor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientPerformancePage : ContentPage {
        /// <summary>
        /// Binds nothing itself; InitializeComponent must run first so XAML-named elements exist
        /// before use.
        /// </summary>
        public ClientPerformancePage() {
            InitializeComponent();
        }
    }
}
