/*
 * Declares one asynchronous lesson check that returns a validation error message string.
 */
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface ILessonValidator
    {
        Task<string> ValidationErrorMessage(LessonDataModel lesson);
    }
}
