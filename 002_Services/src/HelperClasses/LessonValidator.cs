/*
 * Checks a lesson and returns an empty string when it is valid, or otherwise a message to show.
 * The cheap time checks run first in a fixed order. Only a lesson that passes them goes to the
 * conflicting-lessons checker, and a conflict is described with the shared lesson time formatting.
 */
using System;
using System.Threading.Tasks;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public class LessonValidator : ILessonValidator
    {
        private readonly IConflictingLessonsChecker _conflictingLessonChecker;
        private readonly ILessonTimesFunctions _lessonTimesFunctions;


        private readonly IErrorTracker _errorTracker = new ErrorTracker();
        private readonly IEventTracker _eventTracker = new EventTracker();


        public LessonValidator(
            IConflictingLessonsChecker conflictingLessonChecker,
            ILessonTimesFunctions lessonTimesFunctions) 
        {
            _conflictingLessonChecker = conflictingLessonChecker;
            _lessonTimesFunctions = lessonTimesFunctions;
        }

        public async Task<string> ValidationErrorMessage(LessonDataModel lesson)
        {
            try
            {
                // Compared with local DateTime.Now, so the lesson times are read as local time.
                if (lesson.StartDateTime < DateTime.Now)
                {
                    return "Lesson start time cannot be in the past";
                }
                
                // The end-before-start check comes ahead of the equality check, so only exact
                // equality reaches the zero-duration message.
                if (lesson.EndDateTime < lesson.StartDateTime)
                {
                    return "Lesson end time cannot be before lesson start time";
                }

                if (lesson.EndDateTime == lesson.StartDateTime)
                {
                    return "Lesson duration cannot be zero";
                }

                var conflictingLesson = await _conflictingLessonChecker.ConflictingLesson(lesson);

                // An empty string is the valid result that callers test for.
                if (conflictingLesson == null)
                {
                    return "";
                }

                var lessonTimeForDisplay = _lessonTimesFunctions.GetLessonTimeForDisplay(conflictingLesson);

                // Describes the lesson the checker returned, for example "There is a conflict with
                // another lesson for <student> on <dd-MMM h:mm tt> for 1 hour".
                return "There is a conflict with another lesson for "
                       + conflictingLesson.StudentName + " on " + lessonTimeForDisplay + " for " + _lessonTimesFunctions.GetDuration(conflictingLesson);
            }
            catch (Exception e)
            {
                // A lesson that could not be checked is not valid: callers show the message and
                // do not save it.
                _errorTracker.TrackError(e);
            }

            return "The lesson could not be checked against your other lessons";
        }
    }
}
