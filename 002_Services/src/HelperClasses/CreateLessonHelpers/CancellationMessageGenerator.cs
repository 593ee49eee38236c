/*
 * Builds the text of the cancellation SMS sent to a student: a greeting with the client's first
 * name, then the lesson time as formatted by the injected ILessonTimesFunctions, then a fixed
 * cancellation sentence.
 */
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses.CreateLessonHelpers
{
    public class CancellationMessageGenerator : ICancellationMessageGenerator
    {
        private readonly ILessonTimesFunctions _lessonsTimesFunctions;

        public CancellationMessageGenerator(ILessonTimesFunctions lessonsTimesFunctions)
        {
            _lessonsTimesFunctions = lessonsTimesFunctions;
        }

        public string GenerateCancellationMessage(ClientDataModel client,
            LessonDataModel lesson)
        {
            return
                $"Hi {client.FirstName}, your lesson on {_lessonsTimesFunctions.GetLessonTimeForDisplay(lesson)} has been cancelled";
        }
    }
}
