/*
 * Stores a job's time span, price, IntColor and optional note as a row keyed by the inherited Id.
 */
using TheInstructor.DataServices.Domain.Interfaces;

namespace TheInstructor.DataServices.Domain;

public class JobDataModel : CommonDataModel, IJobDataModel
{
    public DateTime StartDateTime { get; set; }
    public DateTime EndDateTime { get; set; }
    public double Price { get; set; }
    public int IntColor { get; set; }
    public string? JobNote { get; set; }
}
