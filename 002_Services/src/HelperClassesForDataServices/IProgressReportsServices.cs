/*
 * Declares asynchronous storage for progress reports and their per-section notes. Reports are
 * fetched by their own id or by student id, then saved or deleted by id. Section notes are looked
 * up by section name plus student id, listed per student, added or updated in one call, and
 * deleted by their own id.
 */
using System.Collections.Generic;
using DataServices.Domain;
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClassesForDataServices
{
    public interface IProgressReportsServices
    {
        Task<ProgressReport> GetById(int id);
        Task SaveProgressReport(ProgressReport model);
        Task DeleteItemById(int itemId);
        Task<ProgressReportSectionNote> GetSectionNote(string sectionName, int studentId);
        Task AddUpdateSectionNote(ProgressReportSectionNote sectionNote);
        Task<ProgressReport> GetByStudentId(int studentId);
        Task<List<ProgressReportSectionNote>> GetProgressReportNotesForStudent(int studentId);
        Task DeleteProgressReportNoteById(int id);
    }
}
