/*
 * Finds a stored lesson whose time overlaps a given lesson. It skips the record with the same Id,
 * so a lesson being edited never clashes with itself.
 */
using System.Linq;
using System.Threading.Tasks;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public class ConflictingLessonsChecker : IConflictingLessonsChecker
    {
        private readonly ILessonsServices _lessonsServices;

        public ConflictingLessonsChecker(ILessonsServices lessonsServices)
        {
            _lessonsServices = lessonsServices;
        }

        /// <summary>
        /// A stored lesson, other than this one, whose time overlaps it; null when there is none.
        /// </summary>
        public async Task<LessonDataModel> ConflictingLesson(LessonDataModel model)
        {
            var lessons = await _lessonsServices.GetMany();

            // Each lesson must start before the other ends, so 9:00–10:00 and 10:00–11:00 touch
            // without conflict.
            return lessons.FirstOrDefault(x => x.Id != model.Id
                                               && x.StartDateTime < model.EndDateTime
                                               && model.StartDateTime < x.EndDateTime);
        }
    }
}
