/*
 * Declares one void operation that sends a lesson reminder SMS to a student.
 */
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface ISmsLessonReminderSender
    {
        void SendStudentSmsReminder(LessonDataModel lesson, ClientDataModel student);
    }
}
