/*
 * Replaces the time part of the lesson's start with the given time of day, so a 14:00 lesson given
 * 09:30 becomes 09:30 on that same day.
 */
using System;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses.CreateLessonHelpers
{
    public class DateTimeFromLessonAndTimeFetcher : IDateTimeFromLessonAndTimeFetcher
    {
        public DateTime GetDateTime(LessonDataModel lesson, TimeSpan timeOfDay)
        {
            return lesson.StartDateTime.Date + timeOfDay;
        }
    }
}
