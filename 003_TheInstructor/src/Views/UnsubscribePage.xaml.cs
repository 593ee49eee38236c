/*
 * Builds the unsubscribe page from its compiled XAML and binds it to a new UnsubscribeViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TheInstructor.ViewModels;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnsubscribePage : ContentPage
    {
        public UnsubscribePage()
        {
            InitializeComponent();
            // Each page instance gets its own view model, so no state is shared between instances.
            BindingContext = new UnsubscribeViewModel();
        }
    }
}
