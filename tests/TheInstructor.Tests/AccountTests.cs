using Firebase.Auth;
using Firebase.Firestore;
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
    private static readonly FirebaseAuth Accounts = FirebaseAuth.Instance;

    /// <summary>A new account of the sign-in stand-in, signed out again; verified if asked.</summary>
    private static async Task<string> Account(bool verified)
    {
        var email = $"user{Guid.NewGuid():N}@example.com";
        await Accounts.CreateUserWithEmailAndPasswordAsync(email, "secret1");
        if (verified) Accounts.FollowVerificationLink(email);
        Accounts.SignOut();
        return email;
    }

    private static async Task ForgetSavedUser()
    {
        var saved = new Repository<LoggedInUserDataModel>();
        foreach (var user in await saved.GetMany()) await saved.Delete(user);
    }

    private static async Task<App> StartSignedOut()
    {
        await ForgetSavedUser();
        Accounts.SignOut();
        return Phone.Start();
    }

    private static int BackupsOf(FirebaseUser user) => ((QuerySnapshot)FirebaseFirestore.Instance.Collection("databaseBackups")
        .WhereEqualTo("userId", user.Uid).Get().Result).Documents.Count;

    [Fact]
    public async Task J15_login_validates_refuses_asks_for_verification_then_saves_and_signs_in_again_later()
    {
        var app = await StartSignedOut();
        app.CheckValidUser();
        var login = (LoginPageViewModel)Assert.IsType<LoginPage>(Phone.Top).BindingContext;
        var email = await Account(verified: false);

        login.LoginButton_Clicked.Execute(null);
        Assert.Equal("Email cannot be empty", await Phone.Alert("Login Failed"));
        login.Email = email;
        login.LoginButton_Clicked.Execute(null);
        Assert.Equal("Password cannot be empty", await Phone.Alert("Login Failed"));
        login.Password = "wrong1";
        login.LoginButton_Clicked.Execute(null);
        Assert.StartsWith("Error: The password is invalid", await Phone.Alert("Login Failed"));

        login.Password = "secret1";
        login.LoginButton_Clicked.Execute(null);
        Assert.Contains("activate your account", await Phone.Alert("Activation Required"));
        await Phone.Until(() => FirebaseAuth.VerificationMails.Contains(email), "a new verification mail");

        Accounts.FollowVerificationLink(email);
        login.LoginButton_Clicked.Execute(null);
        await Phone.Until(() => Phone.Top is FlyoutPageMaster, "the menu");
        await Phone.Until(() => new LoggedInUserServices().GetLoggedInUser().Result?.Email == email, "saved credentials");

        Accounts.SignOut();
        app.CheckValidUser();
        Assert.IsType<LoginPage>(Phone.Top);
        await Phone.Until(() => Phone.Top is FlyoutPageMaster && Accounts.CurrentUser?.Email == email, "sign-in with saved credentials");
    }

    [Fact]
    public async Task J16_register_validates_then_makes_an_unverified_account_and_sends_the_verification()
    {
        var app = await StartSignedOut();
        app.CheckValidUser();
        ((LoginPageViewModel)Phone.Top.BindingContext).RegisterButton_Clicked.Execute(null);
        await Phone.Until(() => Phone.Top is RegisterPage, "register page");
        var register = (RegisterPageViewModel)Phone.Top.BindingContext;
        var email = $"new{Guid.NewGuid():N}@example.com";

        register.RegisterButton_Clicked.Execute(null);
        Assert.Equal("Email cannot be empty", await Phone.Alert("Registration Failed"));
        register.Email = email;
        register.RegisterButton_Clicked.Execute(null);
        Assert.Equal("Password cannot be empty", await Phone.Alert("Registration Failed"));
        register.Password = "secret1";
        register.RegisterButton_Clicked.Execute(null);
        Assert.Equal("Please accept the terms of use. Thank you", await Phone.Alert("Registration Failed"));

        register.AgreeTermsButton_Clicked.Execute(null);
        await Phone.Until(() => Phone.Top is TandcPage, "terms page");
        await Phone.Navigation.PopAsync();
        register.HasAgreedTerms = true;
        register.RegisterButton_Clicked.Execute(null);

        Assert.Contains("successfully registered", await Phone.Alert("Activation Required"));
        await Phone.Until(() => Phone.Top is LoginPage, "login page");
        Assert.Equal(email, Accounts.CurrentUser.Email);
        Assert.False(Accounts.CurrentUser.IsEmailVerified);
        Assert.Contains(email, FirebaseAuth.VerificationMails);
    }

    [Fact]
    public async Task J17_forgot_password_needs_an_email_then_sends_the_reset_mail()
    {
        var app = await StartSignedOut();
        var email = await Account(verified: true);
        app.CheckValidUser();
        ((LoginPageViewModel)Phone.Top.BindingContext).ForgotPasswordButton_Clicked.Execute(null);
        await Phone.Until(() => Phone.Top is ForgotPasswordPage, "forgot password page");
        var forgot = (ForgotPasswordPageViewModel)Phone.Top.BindingContext;

        forgot.ForgotPasswordButton_Clicked.Execute(null);
        Assert.Equal("Email cannot be empty", await Phone.Alert("Password Reset Failed"));
        forgot.Email = " " + email;
        forgot.ForgotPasswordButton_Clicked.Execute(null);

        Assert.Contains("reset your password", await Phone.Alert("Reset Password"));
        Assert.Contains(email, FirebaseAuth.PasswordResetMails);
        await Phone.Until(() => Phone.Top is LoginPage, "login page");
    }

    [Fact]
    public async Task J14_backup_needs_a_login_replaces_the_earlier_backup_and_restore_brings_it_back()
    {
        await StartSignedOut();
        var page = await Phone.OpenFromMenu<BackupRestorePage>("Backup and Restore");
        var backup = (BackupRestoreViewModel)page.BindingContext;
        backup.BackupClick.Execute(null);
        Assert.Contains("Please register or login", await Phone.Alert("Login required"));
        await Phone.Until(() => Phone.Top is LoginPage, "login page");
        await Phone.Navigation.PopAsync();

        var email = await Account(verified: true);
        await Accounts.SignInWithEmailAndPasswordAsync(email, "secret1");
        var students = new ClientsServices();
        await students.Save(new ClientDataModel { FirstName = "BeforeFirstBackup", PhoneNumber = "0701" });
        backup.BackupClick.Execute(null);
        await Phone.Alert("Data Consent");
        Assert.Contains("All previous backups will be replaced", await Phone.Alert("Confirm"));
        await Phone.Alert("Backup Success");
        await students.Save(new ClientDataModel { FirstName = "BeforeSecondBackup", PhoneNumber = "0702" });
        backup.BackupClick.Execute(null);
        await Phone.Alert("Backup Success");
        Assert.Equal(1, BackupsOf(Accounts.CurrentUser));

        await students.Save(new ClientDataModel { FirstName = "AfterBackup", PhoneNumber = "0703" });
        backup.RestoreClick.Execute(null);
        Assert.Contains("restore from backup", await Phone.Alert("Confirm"));
        await Phone.Alert("Restore Success");
        var names = (await students.GetNotPassedClients()).Select(x => x.FirstName).ToList();
        Assert.Contains("BeforeSecondBackup", names);
        Assert.DoesNotContain("AfterBackup", names);
    }

    [Fact]
    public async Task J14_backup_page_checks_the_trial_once_it_is_over_and_nothing_is_paid()
    {
        await StartSignedOut();
        var applicationData = new ApplicationDataServices();
        var record = await applicationData.ApplicationData();
        record.UserAccountStartDate = DateTime.UtcNow.AddDays(-91);
        record.SubscriptionEndDate = null;
        await applicationData.Save(record);
        try
        {
            await Phone.OpenFromMenu<BackupRestorePage>("Backup and Restore");
            Assert.Contains("Your trial period of 90 days has expired", await Phone.Alert("Confirm"));
            Assert.Equal("Billing seems to be unavailable, please try again later.", await Phone.Alert("Purchase Error"));
            await Phone.Until(() => Phone.Top is FlyoutPageMaster, "back to the menu");
        }
        finally
        {
            record.UserAccountStartDate = DateTime.UtcNow;
            await applicationData.Save(record);
        }
    }

    [Fact]
    public async Task J18_unsubscribe_deletes_backup_account_and_local_rows_or_asks_for_a_login_again()
    {
        await StartSignedOut();
        var page = await Phone.OpenFromMenu<UnsubscribePage>("Unsubscribe");
        ((UnsubscribeViewModel)page.BindingContext).UnsubscribeCommand.Execute(null);
        await Phone.Alert("Unsubscribe");
        Assert.Contains("you must login again", await Phone.Alert("Unsubscribe Failed"));
        await Phone.Until(() => Phone.Top is LoginPage, "login page");
        await Phone.Navigation.PopAsync();
        await Phone.Navigation.PopAsync();

        var email = await Account(verified: true);
        await Accounts.SignInWithEmailAndPasswordAsync(email, "secret1");
        var user = Accounts.CurrentUser;
        await new ClientsServices().Save(new ClientDataModel { FirstName = "Local", PhoneNumber = "0704" });
        await Factory.FireBaseDatabaseHelper().InsertDatabaseBackup();
        Assert.Equal(1, BackupsOf(user));

        page = await Phone.OpenFromMenu<UnsubscribePage>("Unsubscribe");
        ((UnsubscribeViewModel)page.BindingContext).UnsubscribeCommand.Execute(null);
        Assert.Contains("successfully unsubscribed", await Phone.Alert("Unsubscribe status"));
        await Phone.Until(() => Phone.Top is LoginPage, "login page");
        Assert.Equal(0, BackupsOf(user));
        await Assert.ThrowsAsync<FirebaseAuthInvalidUserException>(() => Accounts.SignInWithEmailAndPasswordAsync(email, "secret1"));
        Assert.Empty(await new Repository<ClientDataModel>().GetMany());
        // The application record comes back on its next use, with a new install date.
        Assert.True(await new ApplicationDataServices().GetApplicationInstallDate() > DateTime.UtcNow.AddMinutes(-1));
    }

    [Fact]
    public async Task J23_CheckValidUser_routes_by_sign_in_state()
    {
        var app = await StartSignedOut();
        app.CheckValidUser();
        Assert.IsType<LoginPage>(Phone.Top);

        var unverified = await Account(verified: false);
        await Accounts.SignInWithEmailAndPasswordAsync(unverified, "secret1");
        app.CheckValidUser();
        Assert.IsType<LoginPage>(Phone.Top);
        Assert.Contains("verify your account", await Phone.Alert("Email not verified"));

        var verified = await Account(verified: true);
        await Accounts.SignInWithEmailAndPasswordAsync(verified, "secret1");
        app.CheckValidUser();
        Assert.IsType<FlyoutPageMaster>(Phone.Top);
    }
}
