/*
 * Sets up the application. The constructor runs database, app-info and license setup through a
 * factory-made service, loads the XAML, then shows a navigation page holding the flyout page. On
 * start it starts App Center crash and analytics reporting and subscribes to theme changes; sleep
 * and resume reapply the theme and detach or reattach that handler. CheckValidUser chooses the
 * root page from the Firebase helper's sign-in and email-verification state.
 */
using TheInstructor.Helpers;
using TheInstructor.Views;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Syncfusion.Licensing;
using System;
using Services.HelperClasses.Firebase;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Services;
using DataServices;

namespace TheInstructor
{
    public partial class App : Application
    {
        private readonly Services.HelperClasses.IInitializeServices _initializeServices = Factory.InitializeServices();
        private IFirebaseAuthHelper _firebaseHelper = Factory.FirebaseAuthHelper();

        public App()
        {
            // These run before InitializeComponent and before any page is built, so setup is
            // finished before XAML or controls are created.
            _initializeServices.InitializeDb();
            _initializeServices.InitializeApplicationInfo();
            _initializeServices.RegisterSyncfusionLicense();

            InitializeComponent();


            //Hack for working around pushing a huge stack of pages onto the stack, 
            //which annoyingly is not an issue in debug, but it is in release, please see the link below for more details.
            //https://stackoverflow.com/questions/61208056/system-stackoverflowexception-stack-empty-crash-in-release-build-or-while-not

            Current.MainPage = new NavigationPage(new FlyoutPageMaster());
        }

        protected override async void OnStart()
        {
            base.OnStart();

            var appCenterIosAppId = "<appcenter-ios-app-secret>";
            var appCenterAndroidAppId = "<appcenter-android-app-secret>";
            // Both platform keys are joined into one string of the form "android=...;ios=...", so
            // a single call covers either platform, starting only the crash and analytics
            // services.
            AppCenter.Start("android=" + appCenterAndroidAppId + ";" +
                  "ios=" + appCenterIosAppId, typeof(Crashes), typeof(Analytics));

            // Theme changes are followed from the start; OnSleep and OnResume detach and attach it.
            this.RequestedThemeChanged += App_RequestedThemeChanged;
        }

        protected override void OnSleep()
        {
            TheTheme.SetTheme();

            // Handle when your app sleeps
            this.RequestedThemeChanged -= App_RequestedThemeChanged;
        }

        protected override void OnResume()
        {
            // Reapplies the theme before reattaching the handler, picking up any system theme
            // change made while it was detached.
            TheTheme.SetTheme();

            // Handle when your app resumes
            this.RequestedThemeChanged += App_RequestedThemeChanged;
        }

        private void App_RequestedThemeChanged(object sender, AppThemeChangedEventArgs e)
        {
            TheTheme.SetTheme();
        }

        public async void CheckValidUser()
        {
            bool userAuthenticated = _firebaseHelper.IsAuthenticated();
            bool emailIsVerified = _firebaseHelper.EmailIsVerified();
            var flyout = new FlyoutPageMaster();
            var loginPage = new LoginPage();


            // Only a signed-in user with a verified email reaches the flyout; a user who is not
            // signed in goes to the login page, and a signed-in user with an unverified email also
            // goes there and gets an alert.
            if (userAuthenticated && emailIsVerified)
            {
                Current.MainPage = new NavigationPage(flyout);
            }
            else if (!userAuthenticated)
            {
                Current.MainPage = new NavigationPage(loginPage);
            }
            else if (userAuthenticated && !emailIsVerified)
            {
                Current.MainPage = new NavigationPage(loginPage);
                // The alert is shown on the new login navigation page once it has become MainPage.
                await Current.MainPage.DisplayAlert("Email not verified", "Please check your email inbox to verify your account. You may need to check your junk folder if you can't find the email.", "OK");
            }
            else
            {
                Current.MainPage = new NavigationPage(loginPage);
            }
        }
    }
}
