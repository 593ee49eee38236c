/*
 * Declares one void operation that sends a booking SMS to a student about a lesson.
 */
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface ILessonBookedSmsSender
    {
        void SendStudentSMS(ClientDataModel student, LessonDataModel lesson);
    }
}
