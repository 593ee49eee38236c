/*
 * Averages the lesson counts of a list of students, asking the lesson store for each student's
 * count in turn.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public class AverageLessonCountCalculator : IAverageLessonCountCalculator
    {
        private readonly ILessonsServices _lessonsServices;

        public AverageLessonCountCalculator(ILessonsServices lessonsServices)
        {
            _lessonsServices = lessonsServices;
        }

        /// <summary>
        /// The mean lesson count of the students; 0 when there are none.
        /// </summary>
        public async Task<double> GetAverageLessonsCount(List<ClientDataModel> studentList)
        {
            // Without this early return, 0.0 / 0 would give NaN.
            if (studentList.Count == 0)
            {
                return 0;
            }

            var total = 0;
            foreach (var student in studentList)
            {
                total += await _lessonsServices.GetLessonCountForStudent(student.Id);
            }

            // The cast keeps the fraction: counts 3, 4 and 4 give 11 / 3 ≈ 3.67, not 3.
            return (double) total / studentList.Count;
        }
    }
}
