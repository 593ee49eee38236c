/*
 * Deletes a student and everything stored for them: each lesson, each note, every progress report
 * and each progress-report section note, one store call per item. Every call is awaited before the
 * next starts, and the student's own record is removed only after all of its data.
 */
using System.Threading.Tasks;
using DataServices.Domain;
using Services.HelperClassesForDataServices;

namespace Services.HelperClasses
{
    public class ClientDeleter : IClientDeleter
    {
        private readonly ILessonsServices _lessonsServices;
        private readonly IStudentNoteServices _studentNoteServices;
        private readonly IProgressReportsServices _progressReportsServices;
        private readonly IClientsServices _clientsServices;

        public ClientDeleter(ILessonsServices lessonsServices, IStudentNoteServices studentNoteServices,
            IProgressReportsServices progressReportsServices, IClientsServices clientsServices)
        {
            _lessonsServices = lessonsServices;
            _studentNoteServices = studentNoteServices;
            _progressReportsServices = progressReportsServices;
            _clientsServices = clientsServices;
        }

        /// <summary>
        /// Removes the student's lessons, notes, progress report and section notes, then the student.
        /// </summary>
        public async Task DeleteStudent(int selectedClientId)
        {
            foreach (var lesson in await _lessonsServices.GetAllLessonsByStudentId(selectedClientId))
            {
                await _lessonsServices.DeleteItemById(lesson.Id);
            }

            foreach (var note in await _studentNoteServices.GetNotesForStudentById(selectedClientId))
            {
                await _studentNoteServices.DeleteItemById(note.Id);
            }

            // The details page can store a second blank report when it loads twice at once.
            ProgressReport progressReport;
            // Looking up again after each delete removes every report the store returns for the
            // student, not just the first. For example, two reports take three lookups and two
            // deletes, and the loop ends when the lookup gives null.
            while ((progressReport = await _progressReportsServices.GetByStudentId(selectedClientId)) != null)
            {
                await _progressReportsServices.DeleteItemById(progressReport.Id);
            }

            foreach (var sectionNote in await _progressReportsServices.GetProgressReportNotesForStudent(selectedClientId))
            {
                await _progressReportsServices.DeleteProgressReportNoteById(sectionNote.Id);
            }

            // The student record goes last, after the lessons, notes and reports that belong to
            // it.
            await _clientsServices.DeleteItemById(selectedClientId);
        }
    }
}
