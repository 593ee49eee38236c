/*
 * Xamarin.Forms Shell whose content is declared in its paired XAML file.
 */
namespace TheInstructor
{
    using TheInstructor.Helpers;
    using TheInstructor.Views;
    using Xamarin.Forms;

    public partial class AppShell : Shell
    {
        public AppShell()
        {
            // Builds the XAML-declared elements into this Shell instance.
            InitializeComponent();
        }
    }
}
