/*
 * Checks start-up and the menu. J1 expects, after a start: the SQLite tables; the application
 * record with an account start date; a tracked licence refusal; Crashes among the App Center
 * services; and the menu with the Bookings tabs. It also checks that the theme setting is applied
 * on resume and cleared on sleep, and that a review prompt whose store fails is only tracked. J2
 * selects each menu entry in turn and expects its page on top. J1 changes the saved start date and
 * the store failure, and restores both in a finally block.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Plugin.StoreReview;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices;
using TheInstructor.DataServices.Domain;
using TheInstructor.DataServices.Repositories;
using TheInstructor.Helpers;
using TheInstructor.Views;
using Xamarin.Forms;
using Xunit;

namespace TheInstructor.Tests;

public class AppStartTests
{
    [Fact]
    public void J1_start_makes_the_tables_and_the_application_record_refuses_the_licence_and_shows_the_menu()
    {
        var app = Phone.Start();

        // Lists the table names from sqlite_master to show that start-up created the tables.
        var tables = Phone.Wait(SQLiteHelper.GetConnection().QueryScalarsAsync<string>("select name from sqlite_master where type = 'table'"));
        Assert.Contains("ClientDataModel", tables);
        Assert.Contains("ProgressReportSectionNote", tables);
        // Polled because the application record is written after Start returns.
        Phone.Until(() => Phone.Wait(new Repository<ApplicationDataModel>().GetMany())
            .Any(x => x.ApplicationName == "com.belrara.drivinginstructormanager" && x.UserAccountStartDate != null), "application record");
        Phone.Until(() => { lock (Crashes.Errors) return Crashes.Errors.Any(e => e.Message.Contains("licence key refused")); }, "licence refusal tracked");
        Assert.Contains(typeof(Crashes), AppCenter.Services);

        var master = Assert.IsType<FlyoutPageMaster>(Phone.Top);
        var bookings = Assert.IsType<CalendarTabbedPage>(((NavigationPage)master.Detail).CurrentPage);
        Assert.Equal(new[] { "Lessons", "Diary" }, bookings.Children.Select(tab => tab.Title));

        // Theme 2 is expected to give Dark once the app resumes; Theme 0 gives Unspecified on the
        // next sleep.
        Settings.Theme = 2;
        app.SendSleep();
        app.SendResume();
        Assert.Equal(OSAppTheme.Dark, app.UserAppTheme);
        Settings.Theme = 0;
        app.SendSleep();
        Assert.Equal(OSAppTheme.Unspecified, app.UserAppTheme);

        // Two days after the install the Bookings page asks for a review; a store that cannot be
        // reached is tracked and the app runs on.
        var applicationData = new ApplicationDataServices();
        var record = Phone.Wait(applicationData.ApplicationData());
        // Three days back puts the install past the two-day point, so the next start reaches the
        // review request.
        record.UserAccountStartDate = DateTime.UtcNow.AddDays(-3);
        Phone.Wait(applicationData.Save(record));
        CrossStoreReview.Failure = new InvalidOperationException("store unreachable");
        try
        {
            // A second start shows the Bookings page again, this time with the older start date
            // and a failing store.
            Phone.Start();
            Phone.Until(() => { lock (Crashes.Errors) return Crashes.Errors.Any(e => e.Message == "store unreachable"); }, "review failure tracked");
        }
        finally
        {
            CrossStoreReview.Failure = null;
            // Sets the start date back to now so later starts do not ask for a review again.
            record.UserAccountStartDate = DateTime.UtcNow;
            Phone.Wait(applicationData.Save(record));
        }
    }

    [Fact]
    public void J2_each_menu_entry_opens_its_page()
    {
        Phone.Start();
        var master = (FlyoutPageMaster)Phone.Top;
        var menu = ((FlyoutPageFlyout)master.Flyout).listView;
        var expected = new Dictionary<string, Type>
        {
            ["Bookings"] = typeof(CalendarTabbedPage), ["Students"] = typeof(ClientsPage),
            ["Dashboard"] = typeof(DashboardTabbedPage), ["Backup and Restore"] = typeof(BackupRestorePage),
            ["Share with a Friend"] = typeof(ShareAppPage), ["Send us Feedback"] = typeof(FeedbackPage),
            ["Terms of Use"] = typeof(TandcPage), ["Unsubscribe"] = typeof(UnsubscribePage),
        };

        var items = ((IEnumerable<FlyoutPageMasterFlyoutMenuItem>)menu.ItemsSource).ToList();
        // Assert.Equal compares in order, so the menu must list these eight titles in the
        // dictionary's key order.
        Assert.Equal(expected.Keys, items.Select(item => item.Title));
        foreach (var item in items)
        {
            menu.SelectedItem = item;
            Phone.Until(() => Phone.Top.GetType() == expected[item.Title], item.Title + " page");
            // Pops back after each page so the next selection starts from the menu.
            Phone.Navigation.PopAsync();
        }
    }
}
