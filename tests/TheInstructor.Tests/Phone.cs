using FormsStandIn;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;
using Services.HelperClasses;
using Services.HelperClasses.Firebase;
using Services.HelperClasses.InAppBillingHelpers;
using TheInstructor.Droid.Dependencies;
using Xamarin.Forms;
using Xunit;

namespace TheInstructor.Tests;

/// <summary>
/// Starts the real App on the phone platform stand-in, as the Android start does, with the test's
/// thread as the phone's main thread; waiting runs the main loop, as the phone's UI thread does.
/// </summary>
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
        // The user waits for the app to open: its start work (tables, application record, first
        // page) writes to the database, and sqlite-net's shared connection does not keep a row's
        // new id apart from another table's insert made at the same moment.
        Until(() => Wait(new TheInstructor.DataServices.Repositories.Repository<TheInstructor.DataServices.Domain.ApplicationDataModel>().GetMany()).Any(), "the app started");
        Pause(300);
        return app;
    }

    /// <summary>Starts the app on an empty database, as after a fresh install.</summary>
    public static App StartClean()
    {
        PhonePlatform.Init();
        Wait(TheInstructor.DataServices.SQLiteHelper.Init());
        Wait(TheInstructor.DataServices.SQLiteHelper.DeleteDatabaseTables());
        return Start();
    }

    public static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

    public static Page Top => Navigation.CurrentPage;

    /// <summary>Opens a menu entry as the user does and returns the page it shows.</summary>
    public static T OpenFromMenu<T>(string title) where T : Page
    {
        var menu = ((Views.FlyoutPageFlyout)((Views.FlyoutPageMaster)Navigation.RootPage).Flyout).listView;
        menu.SelectedItem = ((IEnumerable<Views.FlyoutPageMasterFlyoutMenuItem>)menu.ItemsSource).Single(item => item.Title == title);
        Until(() => Top is T, title);
        return (T)Top;
    }

    /// <summary>
    /// Opens the page once the 90-day trial is over with nothing paid: the purchase it offers
    /// fails with the billing stand-in's answer, shown as the purchase error, and the page closes.
    /// </summary>
    public static void OpenWithTrialOver<T>(string title, string purchaseError = "Billing seems to be unavailable, please try again later.") where T : Page
    {
        var applicationData = new Services.HelperClassesForDataServices.ApplicationDataServices();
        var record = Wait(applicationData.ApplicationData());
        record.UserAccountStartDate = DateTime.UtcNow.AddDays(-91);
        record.SubscriptionEndDate = null;
        Wait(applicationData.Save(record));
        try
        {
            OpenFromMenu<T>(title);
            Assert.Contains("Your trial period of 90 days has expired", Alert("Confirm"));
            Assert.Equal(purchaseError, Alert("Purchase Error"));
            Until(() => Top is Views.FlyoutPageMaster, "back to the menu");
        }
        finally
        {
            record.UserAccountStartDate = DateTime.UtcNow;
            Wait(applicationData.Save(record));
        }
    }

    /// <summary>A student as the students page stores one.</summary>
    public static ClientDataModel Student(string name, string phone, bool passed = false)
    {
        var student = new ClientDataModel { FirstName = name, PhoneNumber = phone, Address = name + " Street", Passed = passed };
        Wait(new ClientsServices().Save(student));
        return student;
    }

    /// <summary>A lesson of the student as the lesson page stores one.</summary>
    public static LessonDataModel Lesson(ClientDataModel student, DateTime start, double hours = 1, double price = 30)
    {
        var lesson = new LessonDataModel { StudentId = student.Id, StudentName = student.FirstName, StudentAddress = student.Address,
            StartDateTime = start, EndDateTime = start.AddHours(hours), Price = price };
        Wait(new LessonsServices().Save(lesson));
        return lesson;
    }

    /// <summary>Waits, running the main loop, until the condition holds, as a user waits for the screen to settle.</summary>
    public static void Until(Func<bool> condition, string what) =>
        Assert.True(PhonePlatform.RunUntil(condition, TimeSpan.FromSeconds(10)), "timed out waiting for " + what);

    /// <summary>Waits, running the main loop, for the task.</summary>
    public static void Wait(Task task)
    {
        Until(() => task.IsCompleted, "the task");
        task.GetAwaiter().GetResult();
    }

    public static T Wait<T>(Task<T> task)
    {
        Wait((Task)task);
        return task.Result;
    }

    /// <summary>Runs the main loop for a while, as a user looks at the screen.</summary>
    public static void Pause(int milliseconds)
    {
        var until = DateTime.UtcNow.AddMilliseconds(milliseconds);
        PhonePlatform.RunUntil(() => DateTime.UtcNow > until, TimeSpan.FromSeconds(10));
    }

    /// <summary>Waits for an alert with this title to be shown and returns its text.</summary>
    public static string Alert(string title)
    {
        string Find() { lock (PhonePlatform.Alerts) return PhonePlatform.Alerts.LastOrDefault(a => a.StartsWith(title + ": ")); }
        Until(() => Find() != null, "alert " + title);
        var alert = Find();
        lock (PhonePlatform.Alerts) PhonePlatform.Alerts.Remove(alert);
        return alert.Substring(title.Length + 2);
    }
}
