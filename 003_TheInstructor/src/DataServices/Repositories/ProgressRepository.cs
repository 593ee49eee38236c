/*
 * Implements the progress repository with fixed in-memory data: each method builds new domain
 * objects and returns them without reading or writing any store, and no result depends on the
 * arguments passed.
 */
using DataServices.Domain;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DataServices.Repositories
{
    public class ProgressRepository : BaseRepository, IProgressRepository
    {
        public ProgressRepository()
        {
        }

        public async Task<IList<ProgressReportSection>> GetProgressSectionsForStudent(int studentId, int semesterId)
        {
            // Returns the same three sections for student 1, semester 1, whatever ids are passed;
            // the first two carry a matching note, while the third leaves its note unset, so
            // callers must handle a section with no note.
            return new List<ProgressReportSection>
            {
                new ProgressReportSection
                {
                    StudentId = 1,
                    SectionName = "Kindergarten",
                    SemesterId = 1,
                    ProgressReportSectionNote = new ProgressReportSectionNote
                    {
                        StudentId = 1,
                        SectionName = "Kindergarten",
                        SemesterId = 1,
                        Note = "Doing great here"
                    }
                },
                new ProgressReportSection
                {
                    StudentId = 1,
                    SectionName = "Speech and Language",
                    SemesterId = 1,
                    ProgressReportSectionNote = new ProgressReportSectionNote
                    {
                        StudentId = 1,
                        SectionName = "Speech and Language",
                        SemesterId = 1,
                        Note = "Doing not so great here"
                    }
                },
                new ProgressReportSection
                {
                    StudentId = 1,
                    SectionName = "Some Other Section",
                    SemesterId = 1
                }
            };
        }

        public async Task<ProgressReportSectionNote> GetProgressReportSectionNoteForSection(int studentId, string sectionName, int semesterId)
        {            
            // Gives back a note with every property at its default, not one matching the requested
            // student, section or semester.
            return new ProgressReportSectionNote();
        }

        public async Task<ProgressReportSectionNote> AddUpdateProgressReportSectionComment(ProgressReportSectionNote sectionNote)
        {
            // The passed note is neither stored nor echoed; the result is always the Kindergarten
            // note for student 1, semester 1.
            return new ProgressReportSectionNote
            {
                StudentId = 1,
                SectionName = "Kindergarten",
                SemesterId = 1,
                Note = "Doing great here"
            };
        }
    }
}
