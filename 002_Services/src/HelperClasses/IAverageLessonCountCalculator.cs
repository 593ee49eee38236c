/*
 * Declares one asynchronous operation that averages lesson counts over a supplied list of students
 * and returns a double.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface IAverageLessonCountCalculator
    {
        Task<double> GetAverageLessonsCount(List<ClientDataModel> studentList);
    }
}
