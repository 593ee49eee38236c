/*
 * Declares one operation that builds reminder SMS text from a lesson and a student.
 */
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface IReminderSmsMessageGenerator
    {
        string GenerateReminderMessage(LessonDataModel lesson, ClientDataModel student);
    }
}
