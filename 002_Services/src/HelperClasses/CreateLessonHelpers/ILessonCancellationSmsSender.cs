/*
 * Declares one void operation that sends a cancellation SMS for a client and a lesson.
 */
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses.CreateLessonHelpers
{
    public interface ILessonCancellationSmsSender
    {
        void SendStudentCancellationSMS(ClientDataModel client, LessonDataModel lesson);
    }
}
