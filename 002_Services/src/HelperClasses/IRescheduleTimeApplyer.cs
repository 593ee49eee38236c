/*
 * Declares one asynchronous operation that applies a drop time to an appointment found by id and
 * returns the resulting lesson.
 */
using System;
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface IRescheduleTimeApplyer
    {
        Task<LessonDataModel> ApplyRescheduleTimesToOldAppointment(string appointmentId, DateTime dropTime);
    }
}
