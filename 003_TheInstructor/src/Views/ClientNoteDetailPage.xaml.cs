/*
 * Code-behind for a note detail page that only builds its XAML-defined content and sets no binding
 * context of its own.
 */
using TheInstructor.DataServices.Domain;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientNoteDetailPage : ContentPage
    {
        public ClientNoteDetailPage()
        {
            InitializeComponent();
        }
    }
}
