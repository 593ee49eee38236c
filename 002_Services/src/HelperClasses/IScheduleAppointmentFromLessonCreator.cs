/*
 * Declares one operation that converts a lesson list model into a Syncfusion schedule appointment.
 */
using Services.Models;
using Syncfusion.SfSchedule.XForms;

namespace Services.HelperClasses
{
    public interface IScheduleAppointmentFromLessonCreator
    {
        ScheduleAppointment ScheduleAppointment(LessonsListModel lesson);
    }
}
