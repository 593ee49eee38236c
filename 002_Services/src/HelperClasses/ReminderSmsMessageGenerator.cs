/*
 * Builds the reminder text sent to a student from the student's first name and the lesson's start
 * day, time and duration.
 */
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public class ReminderSmsMessageGenerator : IReminderSmsMessageGenerator
    {
        private readonly ILessonTimesFunctions _lessonTimesFunctions;

        public ReminderSmsMessageGenerator(
            ILessonTimesFunctions lessonTimesFunctions)
        {
            _lessonTimesFunctions = lessonTimesFunctions;
        }
        
        public string GenerateReminderMessage(
            LessonDataModel lesson, ClientDataModel student)
        {
            // "ddd" gives the abbreviated weekday and "h:mm tt" a 12-hour time with AM/PM, both in
            // the current culture.
            var date = lesson.StartDateTime.ToString("ddd dd-MMM");
            var time = lesson.StartDateTime.ToString("h:mm tt");
            var duration = _lessonTimesFunctions.GetDuration(lesson);

            return "Hi " + student.FirstName + ", this is a reminder that you have" +
                   " a driving lesson on "+ date  + " at " + time +
                   " for " + duration;
        }
    }
}
