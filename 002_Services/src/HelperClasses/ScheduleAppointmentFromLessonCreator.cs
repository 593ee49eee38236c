/*
 * Maps a lesson into a Syncfusion schedule appointment, copying its times, using the student name
 * as the subject and converting the lesson's stored integer into a colour.
 */
using System;
using Services.Models;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;

namespace Services.HelperClasses
{
    public class ScheduleAppointmentFromLessonCreator : IScheduleAppointmentFromLessonCreator
    {
        private readonly IColourSelector _colourSelector;

        public ScheduleAppointmentFromLessonCreator(
            IColourSelector colourSelector)
        {
            _colourSelector = colourSelector;
        }
        
        public ScheduleAppointment ScheduleAppointment(LessonsListModel lesson)
        {
            var appointment = new ScheduleAppointment();

            appointment.StartTime = lesson.Lesson.StartDateTime;
            appointment.EndTime = lesson.Lesson.EndDateTime;
            appointment.Color = _colourSelector.GetColorFromInt(lesson.Lesson.IntColor);
            appointment.Subject = lesson.Lesson.StudentName;
            // Notes carries the lesson Id as plain digits, the form RescheduleTimeApplyer parses
            // back with int.Parse to find the lesson.
            appointment.Notes = lesson.Lesson.Id.ToString();

            return appointment;
        }
    }
}
