using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using TheInstructor.Resources.Languages;

namespace TheInstructor
{
    /// <summary>
    /// Single shared source for XAML bindings; raising PropertyChanged makes every bound string
    /// re-read its value after a culture change.
    /// </summary>
    public class LocalizationResourceManager : INotifyPropertyChanged
    {
        public static LocalizationResourceManager Instance { get; } = new LocalizationResourceManager();

        private LocalizationResourceManager()
        {
            AppResources.Culture = CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Missing keys give an empty string instead of null, so a binding never receives null
        /// for an unknown key.
        /// </summary>
        public object this[string resourceKey] =>
            AppResources.ResourceManager.GetObject(resourceKey, AppResources.Culture) ?? string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public void SetCulture(CultureInfo culture)
        {
            AppResources.Culture = culture;

            // A null property name signals that all properties changed, which refreshes every
            // indexer binding at once.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }
    }
}
