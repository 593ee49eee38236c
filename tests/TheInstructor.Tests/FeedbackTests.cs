/*
 * Runs the feedback page end to end against a real SMTP server. It checks the 512-character limit
 * and the colour of the remaining-character counter. It then checks that a valid message lands as
 * a file in a local mailbox directory, and that an unreachable server raises an alert and keeps
 * the text. Last, it checks that the review and store buttons reach the platform. MailBox either
 * reuses a server named by FEEDBACK_MAILBOX or starts its own on a port from FreePort; the test
 * later points FEEDBACK_SMTP_PORT at another unused port to expect the failure, then restores it.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Firebase.Auth;
using Plugin.StoreReview;
using TheInstructor.ViewModels;
using TheInstructor.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace TheInstructor.Tests;

public class FeedbackTests
{
    /// <summary>A loopback port that nothing listens on.</summary>
    private static int FreePort()
    {
        // Port 0 lets the OS choose a free loopback port. Stopping the listener after reading it
        // back leaves a port that was free a moment ago.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// The local SMTP server (Debian's aiosmtpd) that .ci/run starts and names in FEEDBACK_MAILBOX;
    /// without it, the test starts one of its own.
    /// </summary>
    private static string MailBox()
    {
        // A set FEEDBACK_MAILBOX means a server already runs, so no process is started and
        // FEEDBACK_SMTP_PORT is left as it is.
        var mailBox = Environment.GetEnvironmentVariable("FEEDBACK_MAILBOX");
        if (!string.IsNullOrEmpty(mailBox)) return mailBox;
        // A GUID-named directory keeps each run's mail apart. The Mailbox handler stores received
        // mail under its new subfolder, which the test reads.
        mailBox = Path.Combine(Path.GetTempPath(), "TheInstructor.Tests", "mail" + Guid.NewGuid().ToString("N"));
        var port = FreePort();
        var server = Process.Start("/usr/bin/python3", $"-m aiosmtpd -n -l 127.0.0.1:{port} -c aiosmtpd.handlers.Mailbox {mailBox}");
        // Because FEEDBACK_MAILBOX is set below, later calls in the same process reuse this
        // server, so it is stopped only at process exit.
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill();
        Environment.SetEnvironmentVariable("FEEDBACK_SMTP_PORT", port.ToString());
        Environment.SetEnvironmentVariable("FEEDBACK_MAILBOX", mailBox);
        // This gives the server time to bind before the first send; nothing checks that it is
        // ready.
        Thread.Sleep(1500);
        return mailBox;
    }

    [Fact]
    public void J19_feedback_counts_characters_mails_the_message_and_reaches_the_store()
    {
        var mailBox = MailBox();
        Phone.Start();
        // A unique address per run avoids clashing with an account made earlier, and lets the mail
        // be matched to this sender.
        var email = $"fb{Guid.NewGuid():N}@example.com";
        Phone.Wait(FirebaseAuth.Instance.CreateUserWithEmailAndPasswordAsync(email, "secret1"));
        var page = Phone.OpenFromMenu<FeedbackPage>("Send us Feedback");
        var feedback = (FeedbackViewModel)page.BindingContext;
        var editor = page.Descendants().OfType<Editor>().Single();

        // An empty editor fails the 1 to 512 check with the same alert as an over-long text.
        feedback.SubmitFeedbackCommand.Execute(null);
        Assert.Equal("Please enter between 1 and 512 characters. Thank you.", Phone.Alert("Message Size"));

        // 513 characters is one past the limit: 512 - 513 = -1 remaining, shown in red.
        editor.Text = new string('x', 513);
        Assert.Equal("Characters: -1", feedback.CharacterCount);
        Assert.Equal(Color.Red, feedback.RemainingCharacterCountTextColor);
        feedback.SubmitFeedbackCommand.Execute(null);
        Assert.Equal("Please enter between 1 and 512 characters. Thank you.", Phone.Alert("Message Size"));
        var message = "Please add lesson packages " + Guid.NewGuid().ToString("N");
        editor.Text = message;
        Assert.Equal($"Characters: {512 - message.Length}", feedback.CharacterCount);
        Assert.Equal(Color.Gray, feedback.RemainingCharacterCountTextColor);

        feedback.IsContactable = false;
        feedback.SubmitFeedbackCommand.Execute(null);
        Phone.Until(() => feedback.SubmissionStatusVisible, "submission status");
        // Quoted-printable wraps long lines with a trailing '='. Removing these soft breaks
        // rejoins the message so Contains can match it, and Single picks the one file with this
        // run's GUID.
        var mail = Directory.GetFiles(Path.Combine(mailBox, "new"))
            .Select(file => File.ReadAllText(file).Replace("=\r\n", "").Replace("=\n", "")) // quoted-printable soft breaks
            .Single(text => text.Contains(message));
        Assert.Contains($"Email from: {email}. Cannot be contactable. {message}", mail);
        Assert.Equal("", editor.Text);

        // With the mail server down the user is told, and the buttons work again.
        var port = Environment.GetEnvironmentVariable("FEEDBACK_SMTP_PORT");
        // No listener is on a freshly freed port, so the send is expected to be refused.
        Environment.SetEnvironmentVariable("FEEDBACK_SMTP_PORT", FreePort().ToString());
        try
        {
            editor.Text = message;
            feedback.SubmitFeedbackCommand.Execute(null);
            Assert.Contains("could not be sent", Phone.Alert("Feedback Failed"));
            // After the failure the busy flag is cleared and the text kept, so the user can send
            // again.
            Assert.False(feedback.IsBusy);
            Assert.Equal(message, editor.Text);
        }
        finally
        {
            Environment.SetEnvironmentVariable("FEEDBACK_SMTP_PORT", port);
        }

        // Comparing with the count before the tap tolerates requests made by earlier tests in the
        // process.
        var reviews = CrossStoreReview.Requests;
        feedback.SendReviewCommand.Execute(null);
        Phone.Until(() => CrossStoreReview.Requests == reviews + 1, "review prompt");
        feedback.OpenStoreListingCommand.Execute(null);
        Assert.Contains(new Uri("https://play.google.com/store/apps/details?id=com.belrara.drivinginstructormanager"), Launcher.Opened);
    }
}
