/*
 * Fills in a lesson that is about to be saved, using a chosen student, a start time and a
 * duration, and gives it a colour from IColourSelector. The lesson must already hold the intended
 * day in StartDateTime, because only the date part of that value is kept.
 */
using System;
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses.CreateLessonHelpers
{
    public class LessonValuesMapper : ILessonValuesMapper
    {
        private readonly IDateTimeFromLessonAndTimeFetcher _dateTimeFromLessonAndTimeFetcher;
        private readonly IColourSelector _colourSelector;

        public LessonValuesMapper(IDateTimeFromLessonAndTimeFetcher dateTimeFromLessonAndTimeFetcher,
            IColourSelector colourSelector)
        {
            _dateTimeFromLessonAndTimeFetcher = dateTimeFromLessonAndTimeFetcher;
            _colourSelector = colourSelector;
        }

        public async Task AssignLessonToSaveWithValues(ClientDataModel student,
            TimeSpan startTime,
            TimeSpan duration, LessonDataModel lesson)
        {
            lesson.StartDateTime = _dateTimeFromLessonAndTimeFetcher.GetDateTime(lesson, startTime);
            // This runs after StartDateTime has been replaced, so a 09:30 start with a 1:30
            // duration ends at 11:00. The ticks constructor leaves the Kind as Unspecified.
            lesson.EndDateTime = new DateTime(lesson.StartDateTime.Add(duration).Ticks);
            lesson.StudentName = student.FirstName;
            lesson.StudentAddress = student.Address;
            lesson.StudentId = student.Id;
            lesson.IntColor = await _colourSelector.GetColorInt();
        }
    }
}
