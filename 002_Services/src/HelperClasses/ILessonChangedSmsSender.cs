/*
 * Declares one awaitable operation that sends a lesson-changed SMS, given only the lesson.
 */
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface ILessonChangedSmsSender
    {
        Task SendLessonChangedSMSToStudent(LessonDataModel lesson);
    }
}
