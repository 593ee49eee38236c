/*
 * Checks the dashboard, share, terms, settings and shell screens by opening each as the user does
 * and reading their controls. The dashboard test seeds passed students and lessons at chosen
 * months back, compares each tab's chart with the sums those dates give, then opens the dashboard
 * with the trial over. Chart reads the y values of the single chart on a page, in series order.
 */
using Services.HelperClassesForDataServices;
using Syncfusion.SfChart.XForms;
using TheInstructor.DataServices.Domain;
using TheInstructor.ViewModels;
using TheInstructor.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace TheInstructor.Tests;

public class ScreenTests
{
    private static List<double> Chart(Page page) =>
        page.Descendants().OfType<SfChart>().Single().Series[0].ItemsSource.Cast<ChartDataPoint>().Select(p => p.YValue).ToList();

    [Fact]
    public void J13_dashboard_charts_twelve_months_shows_pass_rates_and_checks_the_trial()
    {
        Phone.StartClean();
        var clients = new ClientsServices();
        var lessons = new LessonsServices();
        var students = new[]
        {
            new ClientDataModel { FirstName = "Amy", PhoneNumber = "1", Passed = true, PassDate = DateTime.Now.AddMonths(-2) },
            new ClientDataModel { FirstName = "Ben", PhoneNumber = "2", Passed = true, PassDate = DateTime.Now.AddMonths(-5) },
            new ClientDataModel { FirstName = "Cal", PhoneNumber = "3", Passed = true, PassDate = DateTime.Now.AddYears(-2) },
        };
        foreach (var student in students) Phone.Wait(clients.Save(student));
        // Each tuple is (student index, months ago, price). The lesson 14 months back falls
        // outside the twelve-month charts.
        foreach (var (student, monthsAgo, price) in new[] { (0, 0, 30.0), (0, 3, 30.0), (1, 3, 25.0), (1, 3, 25.0), (1, 14, 25.0), (1, 0, 40.0) })
        {
            // Two hours earlier makes the current-month lessons already past.
            var start = DateTime.Now.AddMonths(-monthsAgo).AddHours(-2);
            Phone.Wait(lessons.Save(new LessonDataModel { StudentId = students[student].Id, StartDateTime = start, EndDateTime = start.AddHours(1), Price = price }));
        }

        var dashboard = Phone.OpenFromMenu<DashboardTabbedPage>("Dashboard");
        var passRates = ((DashboardViewModel)dashboard.BindingContext).PassRatesStatsVm;
        // Waiting on a loaded figure ensures the charts below are filled before they are read.
        Phone.Until(() => passRates.LastTwelveMonthAverageLessonCount == 3, "pass rates");
        // The last bucket is this month and the ninth is three months back. It holds 3 lessons
        // then and 2 now, and the 14-month lesson is left out.
        Assert.Equal(new double[] { 0, 0, 0, 0, 0, 0, 0, 0, 3, 0, 0, 2 }, Chart(dashboard.Children[0]));
        // The same buckets summed by price: 30 + 25 + 25 = 80 three months back, and 30 + 40 = 70
        // this month.
        Assert.Equal(new double[] { 0, 0, 0, 0, 0, 0, 0, 0, 80, 0, 0, 70 }, Chart(dashboard.Children[1]));
        // Cal passed two years ago, so Cal counts among all passes but not among those in the last
        // twelve months.
        Assert.Equal((3, 2), (passRates.NumberOfPassedStudents, passRates.StudentsPassedInLastTwelveMonths));
        var figures = dashboard.Children[2].Descendants().OfType<Xamarin.Forms.Label>().Select(l => l.Text).ToList();
        Assert.Equal(2, figures.Count(text => text == "3"));
        Assert.Contains("2", figures);
        Phone.Navigation.PopAsync();

        // The trial is aged past 90 days and the page is expected to close after the purchase
        // fails; the helper then restores the start date.
        Phone.OpenWithTrialOver<DashboardTabbedPage>("Dashboard");
    }

    [Fact]
    public void J20_share_requests_each_store_link()
    {
        Phone.Start();
        var page = Phone.OpenFromMenu<ShareAppPage>("Share with a Friend");
        // Every button on the page is clicked, and the last two share requests are expected to be
        // the two store links in button order.
        foreach (var button in page.Descendants().OfType<Button>()) ((IButtonController)button).SendClicked();

        // TakeLast ignores requests recorded earlier in the same process.
        var shared = Share.Requests.TakeLast(2).Select(r => r.Uri).ToList();
        Assert.Equal(new[]
        {
            "https://play.google.com/store/apps/details?id=com.belrara.drivinginstructormanager",
            "https://apps.apple.com/gb/app/driving-instructor-lessons/id6454269957"
        }, shared);
    }

    [Fact]
    public void J21_terms_of_use_page_shows_the_terms()
    {
        Phone.Start();
        var page = Phone.OpenFromMenu<TandcPage>("Terms of Use");
        var texts = page.Descendants().OfType<Xamarin.Forms.Label>().Select(l => l.Text).ToList();
        Assert.Contains("Terms and Conditions for Software Product - Mobile App", texts);
        Assert.Contains(texts, t => t != null && t.StartsWith("1. Grant of License"));
    }

    [Fact]
    public void J22_settings_switch_the_language_between_english_and_french()
    {
        Phone.Start();
        // The 24-point label is taken as the welcome heading.
        var welcome = new LoginPage().Descendants().OfType<Xamarin.Forms.Label>().First(l => l.FontSize == 24);
        var settings = new SettingsPage();
        var change = (IButtonController)settings.Descendants().OfType<Button>().Single();
        var english = welcome.Text;
        // As on a fresh start, when no login page has yet made the resource manager that sets the
        // resources' culture.
        typeof(SettingsPage).Assembly.GetType("TheInstructor.Resources.Languages.AppResources")!
            .GetProperty("Culture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!.SetValue(null, null);

        // The first click switches to French and the second back to English. The label on the
        // separately built login page changes with each click.
        change.SendClicked();
        Assert.Equal("Bon retour !", welcome.Text);
        change.SendClicked();
        Assert.Equal("Welcome back!", welcome.Text);
        Assert.Equal("Welcome back!", english);
    }

    [Fact]
    public void J24_AppShell_opens_with_its_five_items()
    {
        // Phone.Start sets up Application.Current, whose main page the shell then replaces.
        var app = Phone.Start();
        var shell = new AppShell();
        app.MainPage = shell;

        Assert.Equal(new[] { "Bookings", "Students", "Dashboard", "Share with a Friend", "Send us Feedback" }, shell.Items.Select(i => i.Title));
        Assert.Equal("Bookings", shell.CurrentItem.Title);
        // Items[1] is Students; its first section's first content builds the page on request.
        var content = (IShellContentController)shell.Items[1].Items[0].Items[0];
        Assert.IsType<ClientsPage>(content.GetOrCreateContent());
    }
}
