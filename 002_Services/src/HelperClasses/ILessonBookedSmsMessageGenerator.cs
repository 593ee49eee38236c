/*
 * Declares one operation that builds booking SMS text from a student and a lesson.
 */
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface ILessonBookedSmsMessageGenerator
    {
        string GenerateMessage(ClientDataModel student, LessonDataModel lesson);
    }
}
