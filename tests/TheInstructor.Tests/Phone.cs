using FormsStandIn;
using Xamarin.Forms;
using Xunit;

namespace TheInstructor.Tests;

/// <summary>Starts the real App on the phone platform stand-in, as the Android start does, and waits for it.</summary>
internal static class Phone
{
    public static App Start()
    {
        PhonePlatform.Init();
        PhonePlatform.Answer = alert => true;
        var app = new App();
        PhonePlatform.LoadApplication(app);
        app.SendStart();
        return app;
    }

    public static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

    public static Page Top => Navigation.CurrentPage;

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
