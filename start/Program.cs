// The host's part, as the Android start does it: the platform on, the app made and started; then
// it prints what the phone would show.
using System;
using System.Linq;
using FormsStandIn;
using Services.HelperClasses;
using Services.HelperClasses.Firebase;
using Services.HelperClasses.InAppBillingHelpers;
using TheInstructor.Droid.Dependencies;
using TheInstructor;
using TheInstructor.Views;
using Xamarin.Forms;

PhonePlatform.Init();
DependencyService.Register<IAuth, Auth>();
DependencyService.Register<IFirestore, FireStore>();
DependencyService.Register<IProductIdFetcher, ProductIdFetcher>();
DependencyService.Register<IPurchaseFinalizer, PurchaseFinalizer>();
DependencyService.Register<IAppIdentifierFetcher, AppIdentifierFetcher>();
var app = new App();
PhonePlatform.LoadApplication(app);
app.SendStart();
// The phone's main loop runs the start's work (database, application record, first page).
PhonePlatform.RunUntil(() => false, TimeSpan.FromSeconds(1));

var master = (FlyoutPageMaster)((NavigationPage)app.MainPage).CurrentPage;
var bookings = (TabbedPage)((NavigationPage)master.Detail).CurrentPage;
Console.WriteLine($"Main page: {master.GetType().Name}, showing {bookings.Title}: " +
                  string.Join(", ", bookings.Children.Select(tab => tab.Title)));
Console.WriteLine("Menu:");
foreach (FlyoutPageMasterFlyoutMenuItem item in ((FlyoutPageFlyout)master.Flyout).listView.ItemsSource)
    Console.WriteLine($"  {item.Title}");
