using System;
using System.Globalization;
using Xamarin.Forms;

namespace TheInstructor.Converters
{
    /// <summary>
    /// A percentage (0 to 100) as the fraction a ProgressBar takes (0 to 1), for example 57 gives 0.57.
    /// </summary>
    public class PercentageToFractionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) / 100;
        }

        /// <summary>
        /// One-way only; a two-way binding would throw.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
