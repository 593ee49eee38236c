/*
 * Async contract for reading a student's progress report sections in a semester, reading one
 * section's note by section name, and saving a section note.
 */
using DataServices.Domain;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DataServices.Repositories
{
    public interface IProgressRepository
    {
        Task<IList<ProgressReportSection>> GetProgressSectionsForStudent(int studentId, int semesterId);
        Task<ProgressReportSectionNote> GetProgressReportSectionNoteForSection(int studentId, string sectionName, int semesterId);
        Task<ProgressReportSectionNote> AddUpdateProgressReportSectionComment(ProgressReportSectionNote sectionNote);
    }
}
