/*
 * Declares one operation that turns a client and a lesson into a cancellation message string.
 */
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses.CreateLessonHelpers
{
    public interface ICancellationMessageGenerator
    {
        string GenerateCancellationMessage(ClientDataModel client, LessonDataModel lesson);
    }
}
