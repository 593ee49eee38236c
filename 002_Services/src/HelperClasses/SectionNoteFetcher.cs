/*
 * Fetches the note for one section of a student's progress report and returns an empty string
 * rather than null or an exception.
 */
using System;
using System.Threading.Tasks;
using Services.HelperClassesForDataServices;

namespace Services.HelperClasses
{
    public class SectionNoteFetcher : ISectionNoteFetcher
    {
        private readonly IEventTracker _eventTracker;
        private readonly IErrorTracker _errorTracker;
        private readonly IProgressReportsServices _progressReportsServices;

        public SectionNoteFetcher(
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IProgressReportsServices progressReportsServices)
        {
            _eventTracker = eventTracker;
            _errorTracker = errorTracker;
            _progressReportsServices = progressReportsServices;
        }

        public async Task<string> GetSectionNoteAsync(string sectionName, int studentId)
        {
            try
            {
                _eventTracker.TrackEvent(nameof(GetSectionNoteAsync));
                var sectionNote = await _progressReportsServices
                    .GetSectionNote(sectionName, studentId);

                // Covers both a missing note record and a record whose Note is null.
                return sectionNote?.Note ?? "";
            }
            catch (Exception e)
            {
                // Errors are tracked and fall through to the empty-string return, so callers
                // cannot tell a failure from an empty note.
                _errorTracker.TrackError(e);
            }

            return "";
        }
    }
}
