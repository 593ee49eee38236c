/*
 * Stores a lesson's time span, price and IntColor together with the student's id, name and address
 * in the same row.
 */
using System;

namespace TheInstructor.DataServices.Domain;
public class LessonDataModel : CommonDataModel
{
    public int StudentId { get; set; }
    public DateTime StartDateTime { get; set; }
    public DateTime EndDateTime { get; set; }
    public string StudentName { get; set; }
    public string StudentAddress { get; set; }
    public double Price { get; set; }
    public int IntColor { get; set; }
}
