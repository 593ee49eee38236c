using FormsStandIn;
using Services.HelperClasses;
using Services.HelperClasses.Firebase;
using Services.HelperClasses.InAppBillingHelpers;
using TheInstructor.Droid.Dependencies;
using Xamarin.Forms;
using Xunit;

namespace TheInstructor.Tests;

/// <summary>Starts the real App on the phone platform stand-in, as the Android start does, and waits for it.</summary>
internal static class Phone
{
    public static App Start()
    {
        PhonePlatform.Init();
        // The Android start registers the platform's classes, as MainActivity does.
        DependencyService.Register<IAuth, Auth>();
        DependencyService.Register<IFirestore, FireStore>();
        DependencyService.Register<IProductIdFetcher, ProductIdFetcher>();
        DependencyService.Register<IPurchaseFinalizer, PurchaseFinalizer>();
        DependencyService.Register<IAppIdentifierFetcher, AppIdentifierFetcher>();
        PhonePlatform.Answer = alert => true;
        lock (PhonePlatform.Alerts) PhonePlatform.Alerts.Clear();
        var app = new App();
        PhonePlatform.LoadApplication(app);
        app.SendStart();
        return app;
    }

    /// <summary>Starts the app on an empty database, as after a fresh install.</summary>
    public static async Task<App> StartClean()
    {
        await TheInstructor.DataServices.SQLiteHelper.Init();
        await TheInstructor.DataServices.SQLiteHelper.DeleteDatbaseTables();
        return Start();
    }

    public static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

    public static Page Top => Navigation.CurrentPage;

    /// <summary>Opens a menu entry as the user does and returns the page it shows.</summary>
    public static async Task<T> OpenFromMenu<T>(string title) where T : Page
    {
        var menu = ((Views.FlyoutPageFlyout)((Views.FlyoutPageMaster)Navigation.RootPage).Flyout).listView;
        menu.SelectedItem = ((IEnumerable<Views.FlyoutPageMasterFlyoutMenuItem>)menu.ItemsSource).Single(item => item.Title == title);
        await Until(() => Top is T, title);
        return (T)Top;
    }

    /// <summary>Waits until the condition holds, as a user waits for the screen to settle.</summary>
    public static async Task Until(Func<bool> condition, string what)
    {
        for (var waited = 0; waited < 10000 && !condition(); waited += 20)
            await Task.Delay(20);
        Assert.True(condition(), "timed out waiting for " + what);
    }

    /// <summary>Waits for an alert with this title to be shown and returns its text.</summary>
    public static async Task<string> Alert(string title)
    {
        string Find() { lock (PhonePlatform.Alerts) return PhonePlatform.Alerts.LastOrDefault(a => a.StartsWith(title + ": ")); }
        await Until(() => Find() != null, "alert " + title);
        var alert = Find();
        lock (PhonePlatform.Alerts) PhonePlatform.Alerts.Remove(alert);
        return alert.Substring(title.Length + 2);
    }
}
