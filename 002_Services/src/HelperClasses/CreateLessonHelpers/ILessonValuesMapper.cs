/*
 * Declares one awaitable operation that writes a student, start time and duration onto a given
 * lesson object, returning no value.
 */
using System;
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses.CreateLessonHelpers
{
    public interface ILessonValuesMapper
    {
        Task AssignLessonToSaveWithValues(ClientDataModel student, TimeSpan startTime, TimeSpan duration, LessonDataModel lesson);
    }
}
