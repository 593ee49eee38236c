/*
 * Declares lesson time helpers: display text for the time and the duration, plus a duration
 * returned as a long.
 */
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface ILessonTimesFunctions
    {
        string GetLessonTimeForDisplay(LessonDataModel lesson);
        string GetDuration(LessonDataModel lesson);
        long LessonDuration(LessonDataModel oldAppointment);
    }
}
