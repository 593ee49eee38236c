/*
 * Xamarin.Forms page whose constructor only builds its XAML-declared layout.
 */
using Services;
using TheInstructor.ViewModels;
using Xamarin.Forms;

namespace TheInstructor.Views
{
    public partial class ClientDetailPage : ContentPage
    {
       public ClientDetailPage()
	    {
            // Must run first; named XAML elements stay null until it does.
            InitializeComponent();

        }
    }
}
