/*
 * Declares asynchronous note storage: list a student's notes by student id, get one note by id,
 * save, and delete by id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClassesForDataServices
{
    public interface IStudentNoteServices
    {
        Task<List<NoteDataModel>> GetNotesForStudentById(int id);
        Task<NoteDataModel> Get(int id);
        Task Save(NoteDataModel model);
        Task DeleteItemById(int itemId);
    }
}
