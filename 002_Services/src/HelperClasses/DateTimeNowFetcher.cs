/*
 * Returns the current local date and time, as DateTime.Now does.
 */
using System;

namespace Services.HelperClasses
{
    public class DateTimeNowFetcher : IDateTimeNowFetcher
    {
        public DateTime Now()
        {
            return DateTime.Now;
        }
    }
}
