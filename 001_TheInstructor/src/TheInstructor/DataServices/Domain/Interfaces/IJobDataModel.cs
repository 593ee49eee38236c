/*
 * Contract for a job's start and end times, price, IntColor value and note.
 */
using System;

namespace TheInstructor.DataServices.Domain.Interfaces;

public interface IJobDataModel
{
    DateTime StartDateTime { get; set; }
    DateTime EndDateTime { get; set; }
    double Price { get; set; }
    int IntColor { get; set; }
    string JobNote { get; set; }
}
