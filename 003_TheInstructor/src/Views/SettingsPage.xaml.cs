using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TheInstructor.Resources.Languages;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Only the two-letter code is compared, so any French variant such as fr-CA switches
            // to British English. Until the resource manager is first made, the resources' culture
            // is unset, and the current culture it would set is read instead.
            if ((AppResources.Culture ?? System.Globalization.CultureInfo.CurrentCulture).TwoLetterISOLanguageName.Equals("fr", StringComparison.InvariantCultureIgnoreCase))
            {
                var culture = new System.Globalization.CultureInfo("en-GB");
                LocalizationResourceManager.Instance.SetCulture(culture);
            }
            else
            {
                // Every other language, English included, goes to French, so repeated taps
                // alternate between the two.
                var culture = new System.Globalization.CultureInfo("fr-FR");
                LocalizationResourceManager.Instance.SetCulture(culture);
            }
        }
    }
}
