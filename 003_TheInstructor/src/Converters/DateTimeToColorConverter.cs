/*
 * Maps a DateTime earlier than the current local time to DarkBlue and everything else, including
 * later times, null and non-DateTime values, to Green; converting back throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TheInstructor.Converters
{
    public class DateTimeToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime time)
            {
                if (time < DateTime.Now)
                    return Color.DarkBlue;
            }

            return Color.Green;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
