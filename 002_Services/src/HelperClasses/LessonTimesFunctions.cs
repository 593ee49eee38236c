/*
 * Formats lesson times and measures lesson length for the SMS, validation and reschedule helpers.
 */
using System;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public class LessonTimesFunctions : ILessonTimesFunctions
    {
        
        private readonly IErrorTracker _errorTracker = new ErrorTracker();
        private readonly IEventTracker _eventTracker = new EventTracker();

        public string GetLessonTimeForDisplay(
            LessonDataModel lesson)
        {
            // Both format items read the same argument, giving the day-month and then a 12-hour
            // time with AM/PM in the current culture.
            return string.Format("{0:dd-MMM} {0:h:mm tt}", lesson.StartDateTime);
        }

        public string GetDuration(LessonDataModel lesson)
        {
            try
            {
                var totalMinutes = (lesson.EndDateTime - lesson.StartDateTime).TotalMinutes;

                var hours = (int) (totalMinutes / 60);
                // minutes is a double remainder. For 90 minutes, hours is 1 and minutes is 30,
                // which gives "1 hour and 30 minutes". For 120 minutes the result is "2 hours "
                // with an empty tail.
                var minutes = totalMinutes % 60;

                var hourText = hours > 1 ? $"{hours} hours" : $"{hours} hour";
                var minutesText = minutes > 0 ? $"and {minutes} minutes" : "";

                return $"{hourText} {minutesText}";
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return "";
        }

        public long LessonDuration(LessonDataModel oldAppointment)
        {
            // Returns the duration in ticks, which RescheduleTimeApplyer adds back to a new start
            // to keep the same length.
            return oldAppointment.EndDateTime.Ticks - oldAppointment.StartDateTime.Ticks;
        }
    }
}
