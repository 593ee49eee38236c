/*
 * Turns taps on the flyout menu list into navigation by creating the selected item's page type
 * through reflection and pushing it onto the navigation stack after closing the flyout.
 */
using TheInstructor.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyoutPageMaster : FlyoutPage
    {
        
        public FlyoutPageMaster()
        {
            InitializeComponent();
            flyout.listView.ItemSelected += OnSelectedItem;
        }

        async void OnSelectedItem(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as FlyoutPageMasterFlyoutMenuItem;
            if (item != null)
            {
                // Clearing the selection lets the same item raise ItemSelected again later; this
                // re-enters the handler with a null item, which the check above ignores.
                flyout.listView.SelectedItem = null;
                IsPresented = false;

                // TargetPage must be a Page type with a public parameterless constructor.
                var page = (Page)Activator.CreateInstance(item.TargetPage);
                await Navigation.PushAsync(page);
            }
        }
    }

    public class FlyoutPageMasterFlyoutMenuItem
    {
        public FlyoutPageMasterFlyoutMenuItem()
        {
            TargetPage = typeof(FlyoutPageMasterFlyoutMenuItem);
        }
        public string Title { get; set; }

        public string IconSource { get; set; }

        public Type TargetPage { get; set; }

    }
}
