/*
 * Builds the booking confirmation text for a student from their first name and the lesson's
 * display time and duration, as formatted by the lesson-times helper.
 */
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public class LessonBookedSmsMessageGenerator : ILessonBookedSmsMessageGenerator
    {
        private readonly ILessonTimesFunctions _lessonTimesFunctions;

        public LessonBookedSmsMessageGenerator(ILessonTimesFunctions lessonTimesFunctions)
        {
            _lessonTimesFunctions = lessonTimesFunctions;
        }

        public string GenerateMessage(ClientDataModel student, LessonDataModel lesson)
        {
            return
                $"Hi {student.FirstName}, your lesson on {_lessonTimesFunctions.GetLessonTimeForDisplay(lesson)} for {_lessonTimesFunctions.GetDuration(lesson)} has been booked";
        }
    }
}
