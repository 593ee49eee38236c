/*
 * Declares one operation that combines a lesson with a time of day to yield a DateTime.
 */
using System;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses.CreateLessonHelpers
{
    public interface IDateTimeFromLessonAndTimeFetcher
    {
        DateTime GetDateTime(LessonDataModel lesson, TimeSpan timeOfDay);
    }
}
