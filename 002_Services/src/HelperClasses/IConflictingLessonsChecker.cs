/*
 * Declares one asynchronous operation that returns the lesson conflicting with a given lesson
 * model.
 */
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface IConflictingLessonsChecker
    {
        Task<LessonDataModel> ConflictingLesson(LessonDataModel model);
    }
}
