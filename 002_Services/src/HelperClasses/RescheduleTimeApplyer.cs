/*
 * Moves a lesson to the time it was dropped on while keeping its length. It loads the lesson by
 * the appointment's id, measures the duration in ticks and sets new start and end times.
 */
using System;
using System.Threading.Tasks;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public class RescheduleTimeApplyer : IRescheduleTimeApplyer
    {
        private readonly ILessonsServices _lessonsServices;
        private readonly ILessonTimesFunctions _lessonTimesFunctions;

        public RescheduleTimeApplyer(
            ILessonsServices lessonsServices,
            ILessonTimesFunctions lessonTimesFunctions)
        {
            _lessonsServices = lessonsServices;
            _lessonTimesFunctions = lessonTimesFunctions;
        }

        public async Task<LessonDataModel> ApplyRescheduleTimesToOldAppointment(
            string appointmentId,
            DateTime dropTime)
        {
            // int.Parse throws on a non-numeric id, and nothing here catches it.
            var lessonId = int.Parse(appointmentId);
            var oldAppointment = await _lessonsServices.Get(lessonId);

            var duration = _lessonTimesFunctions.LessonDuration(oldAppointment);

            oldAppointment.StartDateTime = dropTime;
            // For example, a 10:00 to 11:30 lesson dropped at 14:00 becomes 14:00 to 15:30. The
            // changed lesson is returned, not saved.
            oldAppointment.EndDateTime = dropTime.AddTicks(duration);

            return oldAppointment;
        }
    }
}
