using Firebase.Auth;
using Firebase.Firestore;
using Plugin.InAppBilling;
using TheInstructor.DataServices.Domain;
using TheInstructor.DataServices.Repositories;
using TheInstructor.ViewModels;
using TheInstructor.Views;
using Services.HelperClassesForDataServices;
using Xamarin.Forms;
using Xunit;

namespace TheInstructor.Tests;

public class AccountTests
{
    /// <summary>
    /// The one shared sign-in instance, so accounts from earlier tests stay in it; Account keeps
    /// tests apart by giving each account a new Guid address.
    /// </summary>
    private static readonly FirebaseAuth Accounts = FirebaseAuth.Instance;

    /// <summary>A new account of the sign-in stand-in, signed out again; verified if asked.</summary>
    private static string Account(bool verified)
    {
        // The "N" format gives 32 hex digits without hyphens, so the address looks like user
        // followed by those digits, then @example.com.
        var email = $"user{Guid.NewGuid():N}@example.com";
        // Every account gets the password secret1, which the tests later type or pass to sign in.
        Phone.Wait(Accounts.CreateUserWithEmailAndPasswordAsync(email, "secret1"));
        if (verified) Accounts.FollowVerificationLink(email);
        // Signing out after creating the account means the test itself must sign in, through the
        // login page or SignInWithEmailAndPasswordAsync.
        Accounts.SignOut();
        return email;
    }

    /// <summary>
    /// Deletes every saved LoggedInUserDataModel row, so CheckValidUser cannot sign in from saved
    /// credentials the way the end of J15 expects.
    /// </summary>
    private static void ForgetSavedUser()
    {
        var saved = new Repository<LoggedInUserDataModel>();
        foreach (var user in Phone.Wait(saved.GetMany())) Phone.Wait(saved.Delete(user));
    }

    /// <summary>
    /// Starts the app first, then clears the saved user and signs out, so each test begins with
    /// nobody signed in and nothing saved.
    /// </summary>
    private static App StartSignedOut()
    {
        var app = Phone.Start();
        ForgetSavedUser();
        Accounts.SignOut();
        return app;
    }

    /// <summary>
    /// Counts the documents in databaseBackups whose userId is this user's Uid; J14 expects 1 after
    /// two successful backups, which shows that a backup replaces the earlier one.
    /// </summary>
    private static int BackupsOf(FirebaseUser user) => ((QuerySnapshot)FirebaseFirestore.Instance.Collection("databaseBackups")
        .WhereEqualTo("userId", user.Uid).Get().Result).Documents.Count;

    [Fact]
    public void J15_login_validates_refuses_asks_for_verification_then_saves_and_signs_in_again_later()
    {
        var app = StartSignedOut();
        app.CheckValidUser();
        var login = (LoginPageViewModel)Assert.IsType<LoginPage>(Phone.Top).BindingContext;
        var email = Account(verified: false);

        // Validation comes in a fixed order: empty email first, then empty password, then the
        // password is checked against the account.
        login.LoginButton_Clicked.Execute(null);
        Assert.Equal("Email cannot be empty", Phone.Alert("Login Failed"));
        login.Email = email;
        login.LoginButton_Clicked.Execute(null);
        Assert.Equal("Password cannot be empty", Phone.Alert("Login Failed"));
        login.Password = "wrong1";
        login.LoginButton_Clicked.Execute(null);
        Assert.StartsWith("Error: The password is invalid", Phone.Alert("Login Failed"));

        // The password is now right, but the account is unverified, so login is refused with an
        // activation alert.
        login.Password = "secret1";
        login.LoginButton_Clicked.Execute(null);
        Assert.Contains("activate your account", Phone.Alert("Activation Required"));
        // Besides that alert, the refused login must send a new verification mail to this address.
        Phone.Until(() => FirebaseAuth.VerificationMails.Contains(email), "a new verification mail");

        Accounts.FollowVerificationLink(email);
        login.LoginButton_Clicked.Execute(null);
        Phone.Until(() => Phone.Top is FlyoutPageMaster, "the menu");
        // After a verified login the credentials must be saved, and the check at 524 requires that
        // the saved row's Password is null.
        Phone.Until(() => Phone.Wait(new LoggedInUserServices().GetLoggedInUser())?.Email == email, "saved credentials");
        Assert.Null(Phone.Wait(new Repository<LoggedInUserDataModel>().GetMany()).Single().Password);

        Accounts.SignOut();
        app.CheckValidUser();
        // Right after CheckValidUser the login page is on top; sign-in with the saved credentials
        // and the switch to the menu are only waited for afterwards.
        Assert.IsType<LoginPage>(Phone.Top);
        Phone.Until(() => Phone.Top is FlyoutPageMaster && Accounts.CurrentUser?.Email == email, "sign-in with saved credentials");
    }

    [Fact]
    public void J16_register_validates_then_makes_an_unverified_account_and_sends_the_verification()
    {
        var app = StartSignedOut();
        app.CheckValidUser();
        ((LoginPageViewModel)Phone.Top.BindingContext).RegisterButton_Clicked.Execute(null);
        Phone.Until(() => Phone.Top is RegisterPage, "register page");
        var register = (RegisterPageViewModel)Phone.Top.BindingContext;
        var email = $"new{Guid.NewGuid():N}@example.com";

        // Checks are expected in this order: email, then password, then agreement to the terms.
        register.RegisterButton_Clicked.Execute(null);
        Assert.Equal("Email cannot be empty", Phone.Alert("Registration Failed"));
        register.Email = email;
        register.RegisterButton_Clicked.Execute(null);
        Assert.Equal("Password cannot be empty", Phone.Alert("Registration Failed"));
        register.Password = "secret1";
        register.RegisterButton_Clicked.Execute(null);
        Assert.Equal("Please accept the terms of use. Thank you", Phone.Alert("Registration Failed"));

        register.AgreeTermsButton_Clicked.Execute(null);
        Phone.Until(() => Phone.Top is TandcPage, "terms page");
        // Pops the terms page so the register page is on top again before the form is sent.
        Phone.Navigation.PopAsync();
        register.HasAgreedTerms = true;
        register.Name = "Beatrix Holloway";
        register.RegisterButton_Clicked.Execute(null);

        // After registration the new user is left signed in but unverified, a verification mail
        // has been sent, and the app returns to the login page.
        Assert.Contains("successfully registered", Phone.Alert("Activation Required"));
        Phone.Until(() => Phone.Top is LoginPage, "login page");
        Assert.Equal((email, "Beatrix Holloway"), (Accounts.CurrentUser.Email, Accounts.CurrentUser.DisplayName));
        Assert.False(Accounts.CurrentUser.IsEmailVerified);
        Assert.Contains(email, FirebaseAuth.VerificationMails);
    }

    [Fact]
    public void J17_forgot_password_needs_an_email_then_sends_the_reset_mail()
    {
        var app = StartSignedOut();
        var email = Account(verified: true);
        app.CheckValidUser();
        ((LoginPageViewModel)Phone.Top.BindingContext).ForgotPasswordButton_Clicked.Execute(null);
        Phone.Until(() => Phone.Top is ForgotPasswordPage, "forgot password page");
        var forgot = (ForgotPasswordPageViewModel)Phone.Top.BindingContext;

        forgot.ForgotPasswordButton_Clicked.Execute(null);
        Assert.Equal("Email cannot be empty", Phone.Alert("Password Reset Failed"));
        // The leading space must be trimmed away: the reset mail is then expected under the bare
        // address.
        forgot.Email = " " + email;
        forgot.ForgotPasswordButton_Clicked.Execute(null);

        Assert.Contains("reset your password", Phone.Alert("Reset Password"));
        Assert.Contains(email, FirebaseAuth.PasswordResetMails);
        Phone.Until(() => Phone.Top is LoginPage, "login page");
    }

    [Fact]
    public void J14_backup_needs_a_login_replaces_the_earlier_backup_and_restore_brings_it_back()
    {
        StartSignedOut();
        var backup = (BackupRestoreViewModel)Phone.OpenFromMenu<BackupRestorePage>("Backup and Restore").BindingContext;
        // Backing up while signed out is refused with a login alert, and the login page is pushed.
        backup.BackupClick.Execute(null);
        Assert.Contains("Please register or login", Phone.Alert("Login required"));
        Phone.Until(() => Phone.Top is LoginPage, "login page");
        var login = (LoginPageViewModel)Phone.Top.BindingContext;
        // The account is made only after the login page is shown, and its credentials are then
        // typed into that page's view model.
        var email = Account(verified: true);
        (login.Email, login.Password) = (email, "secret1");
        login.LoginButton_Clicked.Execute(null);
        Phone.Until(() => Phone.Top is FlyoutPageMaster, "the menu");

        // Signed in, with the credentials saved: the page keeps its place while it works.
        backup = (BackupRestoreViewModel)Phone.OpenFromMenu<BackupRestorePage>("Backup and Restore").BindingContext;
        var students = new ClientsServices();
        Phone.Wait(students.Save(new ClientDataModel { FirstName = "BeforeFirstBackup", PhoneNumber = "0701" }));
        // A write that the server refuses is reported, not taken for a backup.
        FirebaseFirestore.WriteFailure = new Exception("network unreachable");
        try
        {
            backup.BackupClick.Execute(null);
            // The consent and confirmation alerts come before the write, and both are read here to
            // get past them.
            Phone.Alert("Data Consent");
            Phone.Alert("Confirm");
            Assert.Contains("network unreachable", Phone.Alert("Backup Failed"));
            // A refused write must leave no backup document for this user.
            Assert.Equal(0, BackupsOf(Accounts.CurrentUser));
        }
        finally
        {
            FirebaseFirestore.WriteFailure = null;
        }
        backup.BackupClick.Execute(null);
        Phone.Alert("Data Consent");
        // The confirmation warns that earlier backups are replaced, and the count at 626 checks
        // that.
        Assert.Contains("All previous backups will be replaced", Phone.Alert("Confirm"));
        Phone.Alert("Backup Success");
        // After the success alert the backup page must stay on top rather than navigate away.
        Phone.Pause(300);
        Assert.IsType<BackupRestorePage>(Phone.Top);
        Phone.Wait(students.Save(new ClientDataModel { FirstName = "BeforeSecondBackup", PhoneNumber = "0702" }));
        backup.BackupClick.Execute(null);
        Phone.Alert("Backup Success");
        Assert.Equal(1, BackupsOf(Accounts.CurrentUser));

        Phone.Wait(students.Save(new ClientDataModel { FirstName = "AfterBackup", PhoneNumber = "0703" }));
        // The restore must bring back the rows of the second backup and drop the row saved after
        // it.
        backup.RestoreClick.Execute(null);
        Assert.Contains("restore from backup", Phone.Alert("Confirm"));
        Phone.Alert("Restore Success");
        var names = (Phone.Wait(students.GetNotPassedClients())).Select(x => x.FirstName).ToList();
        Assert.Contains("BeforeSecondBackup", names);
        Assert.DoesNotContain("AfterBackup", names);
    }

    [Fact]
    public void J14_backup_page_checks_the_trial_once_it_is_over_and_nothing_is_paid()
    {
        StartSignedOut();
        // Opens the backup page with the trial over, once with no second argument and once, under
        // a cancelled purchase, with "Did not purchase".
        Phone.OpenWithTrialOver<BackupRestorePage>("Backup and Restore");
        // Leaving the store's purchase is no payment either.
        CrossInAppBilling.PurchaseFailure = PurchaseError.UserCancelled;
        try
        {
            Phone.OpenWithTrialOver<BackupRestorePage>("Backup and Restore", "Did not purchase");
        }
        finally
        {
            // Reset to BillingUnavailable instead of null after the cancelled-purchase case.
            CrossInAppBilling.PurchaseFailure = PurchaseError.BillingUnavailable;
        }
    }

    [Fact]
    public void J18_unsubscribe_deletes_backup_account_and_local_rows_or_asks_for_a_login_again()
    {
        StartSignedOut();
        var page = Phone.OpenFromMenu<UnsubscribePage>("Unsubscribe");
        ((UnsubscribeViewModel)page.BindingContext).UnsubscribeCommand.Execute(null);
        // Unsubscribing while signed out passes its confirmation, then fails with a request to log
        // in again and pushes the login page.
        Phone.Alert("Unsubscribe");
        Assert.Contains("you must login again", Phone.Alert("Unsubscribe Failed"));
        Phone.Until(() => Phone.Top is LoginPage, "login page");
        // The two pops unwind the pages pushed so far before the signed-in attempt.
        Phone.Navigation.PopAsync();
        Phone.Navigation.PopAsync();

        var email = Account(verified: true);
        Phone.Wait(Accounts.SignInWithEmailAndPasswordAsync(email, "secret1"));
        var user = Accounts.CurrentUser;
        Phone.Wait(new ClientsServices().Save(new ClientDataModel { FirstName = "Local", PhoneNumber = "0704" }));
        // The backup is made directly through the helper rather than the page, and its date must
        // then be non-empty.
        Phone.Wait(Factory.FireBaseDatabaseHelper().InsertDatabaseBackup());
        Assert.Equal(1, BackupsOf(user));
        Assert.NotEqual("", Phone.Wait(Factory.FireBaseDatabaseHelper().GetDatabaseBackupDate()));

        page = Phone.OpenFromMenu<UnsubscribePage>("Unsubscribe");
        ((UnsubscribeViewModel)page.BindingContext).UnsubscribeCommand.Execute(null);
        // A successful unsubscribe must remove the backup, clear its date to "", delete the
        // account so sign-in throws, and empty the local client table.
        Assert.Contains("successfully unsubscribed", Phone.Alert("Unsubscribe status"));
        Phone.Until(() => Phone.Top is LoginPage, "login page");
        Assert.Equal(0, BackupsOf(user));
        Assert.Equal("", Phone.Wait(Factory.FireBaseDatabaseHelper().GetDatabaseBackupDate()));
        Phone.Wait(Assert.ThrowsAsync<FirebaseAuthInvalidUserException>(() => Accounts.SignInWithEmailAndPasswordAsync(email, "secret1")));
        Assert.Empty(Phone.Wait(new Repository<ClientDataModel>().GetMany()));
        // The application record comes back on its next use, with a new install date.
        Assert.True(Phone.Wait(new ApplicationDataServices().GetApplicationInstallDate()) > DateTime.UtcNow.AddMinutes(-1));
    }

    [Fact]
    public void J23_CheckValidUser_routes_by_sign_in_state()
    {
        var app = StartSignedOut();
        app.CheckValidUser();
        // Nobody is signed in, so the app routes to login.
        Assert.IsType<LoginPage>(Phone.Top);

        var unverified = Account(verified: false);
        Phone.Wait(Accounts.SignInWithEmailAndPasswordAsync(unverified, "secret1"));
        app.CheckValidUser();
        // An unverified user is also routed to login, with an alert asking for verification.
        Assert.IsType<LoginPage>(Phone.Top);
        Assert.Contains("verify your account", Phone.Alert("Email not verified"));

        var verified = Account(verified: true);
        Phone.Wait(Accounts.SignInWithEmailAndPasswordAsync(verified, "secret1"));
        app.CheckValidUser();
        // A verified, signed-in user gets the menu at once, checked without polling.
        Assert.IsType<FlyoutPageMaster>(Phone.Top);
    }
}
