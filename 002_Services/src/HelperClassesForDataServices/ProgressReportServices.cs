/*
 * Stores progress reports and their section notes through two repositories created inline, one for
 * each entity type. Every method wraps its repository calls in try/catch and sends any exception
 * to the error tracker, so repository failures do not reach callers. A failed read returns the
 * placeholder created before the call, and a failed write simply does not happen. Both save
 * methods look the record up by Id first, then update it when found and insert it otherwise. Both
 * delete methods look the record up by Id and do nothing when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DataServices.Domain;
using Services.HelperClasses;
using TheInstructor.DataServices.Repositories;
using TheInstructor.DataServices.Repositories.Interfaces;

namespace Services.HelperClassesForDataServices
{
    public class ProgressReportServices : IProgressReportsServices
    {
        readonly IErrorTracker _errorTracker = new ErrorTracker();
        readonly IEventTracker _eventTracker = new EventTracker();
        /// <summary>
        /// Holds report rows only; section notes live in the separate repository below, and this
        /// class removes them only through DeleteProgressReportNoteById, never as part of deleting
        /// a report.
        /// </summary>
        readonly IRepository<ProgressReport> _repo = new Repository<ProgressReport>();
        readonly IRepository<ProgressReportSectionNote> _progressReportSectionNoteRepo = new Repository<ProgressReportSectionNote>();

        /// <summary>
        /// Matches on both student id and section name. If the query throws, the caller gets the
        /// empty ProgressReportSectionNote created first instead of an exception; otherwise the
        /// repository's result is returned unchanged, whatever it is when nothing matches.
        /// </summary>
        public async Task<ProgressReportSectionNote> GetSectionNote(string sectionName, int studentId)
        {
            var item = new ProgressReportSectionNote();
            try
            {
                item = await _progressReportSectionNoteRepo.Get(sectionNote => sectionNote.StudentId == studentId
                                                                      && sectionNote.SectionName == sectionName);
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
            return item;
        }

        /// <summary>
        /// Filters only by student id, so notes for every section of that student come back
        /// together; if the query throws, the empty list created first is returned.
        /// </summary>
        public async Task<List<ProgressReportSectionNote>> GetProgressReportNotesForStudent(int studentId)
        {
            var items = new List<ProgressReportSectionNote>();
            try
            {
                items = await _progressReportSectionNoteRepo.GetItems(sectionNote => sectionNote.StudentId == studentId);
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
            return items;
        }
        /// <summary>
        /// Primary-key lookup; an exception leaves the freshly created empty ProgressReport as the
        /// result.
        /// </summary>
        public async Task<ProgressReport> GetById(int id)
        {
            var item = new ProgressReport();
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
        /// Finds the report whose StrudentId equals the given student id; if the query throws, the
        /// empty ProgressReport is returned instead.
        /// </summary>
        public async Task<ProgressReport> GetByStudentId(int id)
        {
            var item = new ProgressReport();
            try
            {
                item = await _repo.Get(x => x.StrudentId == id);
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
            return item;
        }

        /// <summary>
        /// Upsert keyed on model.Id, and a null model is ignored. For example, a report whose Id
        /// matches no stored row is inserted, while one loaded earlier with Id 5 matches row 5 and
        /// is updated.
        /// </summary>
        public async Task SaveProgressReport(ProgressReport model)
        {
            try
            {
                if(model != null)
                {
                    // The existence lookup runs before any write, so an exception here skips both
                    // the update and the insert, and the model is not saved.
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
		/// Applies the same null-ignoring upsert as SaveProgressReport to a section note, keyed on
		/// the note's own Id; failures are only tracked.
		/// </summary>
		public async Task AddUpdateSectionNote(ProgressReportSectionNote model)
		{
            try
			{
                if (model != null)
                {
                    var existingModel = await _progressReportSectionNoteRepo.Get(x => x.Id == model.Id);
                    if (existingModel != null)
                    {
                        await _progressReportSectionNoteRepo.Update(model);
                    }
                    else
                    {
                        await _progressReportSectionNoteRepo.Insert(model);
                    }
                }
            }
			catch (Exception exception)
			{
                _errorTracker.TrackError(exception);
			}
		}

		/// <summary>
		/// Loads the report first because the repository's Delete is called with the entity, not
		/// the id; an id with no matching row is a silent no-op.
		/// </summary>
		public async Task DeleteItemById(int id)
        {
            try
            {
                var report = await _repo.Get(x => x.Id == id);
                if (report != null)
                {
                    await _repo.Delete(report);
                }
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
        }

        /// <summary>
        /// Removes one section note by its own Id rather than by student or section; an unknown id
        /// does nothing.
        /// </summary>
        public async Task DeleteProgressReportNoteById(int id)
        {
            try
            {
                var sectionNote = await _progressReportSectionNoteRepo.Get(x => x.Id == id);
                if (sectionNote != null)
                {
                    await _progressReportSectionNoteRepo.Delete(sectionNote);
                }
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
        }
    }
}
