/*
 * Declares asynchronous lesson storage: fetch all lessons or one by int id, save, delete by id,
 * and get the last lesson. The other queries select lessons by student (future, past, all, or a
 * count), by time (within the next given hours, or past lessons over a number of months), or
 * return future lessons for all students.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClassesForDataServices
{
    public interface ILessonsServices
    {
        Task<List<LessonDataModel>> GetMany();
        Task<LessonDataModel> Get(int id);
        Task Save(LessonDataModel model);
        Task DeleteItemById(int itemId);
        Task<LessonDataModel> GetLastLesson();
        Task<List<LessonDataModel>> GetFutureLessonsByStudentId(int id);
        Task<int> GetLessonCountForStudent(int studentId);
        Task<List<LessonDataModel>> GetAllLessonsInNextHours(int hours);
        Task<List<LessonDataModel>> GetAllFutureLessonsForAllStudents();
        Task<List<LessonDataModel>> GetAllPastLessonsForStudent(ClientDataModel student);
        Task<List<LessonDataModel>> GetPastLessons(int months);
        Task<List<LessonDataModel>> GetAllLessonsByStudentId(int id);
    }
}
