/*
 * Persists the theme choice in device preferences under key "Theme", returning 0 when never set.
 */
using Xamarin.Essentials;

namespace TheInstructor.Helpers
{
    public static class Settings
    {
        private const int theme = 0;

        public static int Theme
        {
            get => Preferences.Get(nameof(Theme), theme);
            set => Preferences.Set(nameof(Theme), value);
        }
    }
}
