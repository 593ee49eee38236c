/*
 * Stores student notes through a single repository of NoteDataModel. If the repository throws,
 * reads return the placeholder set before the call, while saves and deletes report the exception
 * to the error tracker and then finish quietly. Save inserts when no stored note has the model's
 * Id and updates otherwise; delete looks the note up first and does nothing if it is absent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Services.HelperClasses;
using TheInstructor.DataServices.Domain;
using TheInstructor.DataServices.Repositories;
using TheInstructor.DataServices.Repositories.Interfaces;

namespace Services.HelperClassesForDataServices
{
    public class StudentNoteServices : IStudentNoteServices
    {
        readonly IErrorTracker _errorTracker = new ErrorTracker();
        readonly IEventTracker _eventTracker = new EventTracker();
        readonly IRepository<NoteDataModel> _repo = new Repository<NoteDataModel>();

        /// <summary>
        /// Returns every note whose StudentId equals the given id; if the query throws, the empty
        /// list created first is returned.
        /// </summary>
        public async Task<List<NoteDataModel>> GetNotesForStudentById(int id)
        {
            var items = new List<NoteDataModel>();
            try
            {
                items = await _repo.GetItems(x => x.StudentId == id);
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
            return items;
        }

        /// <summary>
        /// Primary-key lookup; on an exception the caller receives a new, empty NoteDataModel
        /// instead of an error.
        /// </summary>
        public async Task<NoteDataModel> Get(int id)
        {
            var item = new NoteDataModel();
            try
            {
                item = await _repo.Get(id);
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
            return item;
        }

        /// <summary>
        /// A null model is ignored. For example, if a note with Id 3 is already stored, saving a
        /// model with Id 3 updates it; a model whose Id matches nothing is inserted.
        /// </summary>
        public async Task Save(NoteDataModel model)
        {
            try
            {
                if (model != null)
                {
                    var existingModel = await _repo.Get(x => x.Id == model.Id);
                    if (existingModel != null)
                    {
                        await _repo.Update(model);
                    }
                    else
                    {
                        await _repo.Insert(model);
                    }
                }
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
        }

        /// <summary>
        /// Fetches the note first because Delete is called with the entity; an id with no match
        /// deletes nothing.
        /// </summary>
        public async Task DeleteItemById(int id)
        {
            try
            {
                var note = await _repo.Get(x => x.Id == id);
                if (note != null)
                {
                    await _repo.Delete(note);
                }
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
        }
    }
}
