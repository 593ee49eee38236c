/*
 * Applies the stored theme choice to the running app: Settings.Theme values 0, 1 and 2 select
 * unspecified, light and dark, and any other value leaves UserAppTheme as it was. The resulting
 * RequestedTheme then picks the dark or light styling for the status bar and the navigation bar.
 */
using Xamarin.Forms;

namespace TheInstructor.Helpers
{
    public static class TheTheme
    {
        public static void SetTheme()
        {
            switch (Settings.Theme)
            {
                case 0:
                    Application.Current.UserAppTheme = OSAppTheme.Unspecified;
                    break;
                case 1:
                    Application.Current.UserAppTheme = OSAppTheme.Light;
                    break;
                case 2:
                    Application.Current.UserAppTheme = OSAppTheme.Dark;
                    break;
            }
            
            // mainPage is null when MainPage is not a NavigationPage, and env is null when no
            // IEnvironment is registered; the apply methods skip whichever one is missing.
            var mainPage = Application.Current.MainPage as NavigationPage;
            var env = DependencyService.Get<IEnvironment>();
            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                ApplyDarkTheme(mainPage, env);
                return;
            }
            
            ApplyLightTheme(mainPage, env);
        }

        private static void ApplyLightTheme(NavigationPage mainPage, IEnvironment env)
        {
            env?.SetStatusBarColor(Color.FromHex("#116ea8"), true);
            if (mainPage != null)
            {
                mainPage.BarBackgroundColor = Color.FromHex("#116ea8");
                mainPage.BarTextColor = Color.FromHex("#ffffff");
            }
        }

        /// <summary>
        /// Uses the same bar colors as ApplyLightTheme; only the second SetStatusBarColor argument
        /// differs.
        /// </summary>
        private static void ApplyDarkTheme(NavigationPage mainPage, IEnvironment env)
        {
            env?.SetStatusBarColor(Color.FromHex("#116ea8"), false);
            if (mainPage != null)
            {
                mainPage.BarBackgroundColor = Color.FromHex("#116ea8");
                mainPage.BarTextColor = Color.FromHex("#ffffff");
            }
        }
    }
}
