/*
 * Declares one operation that computes a progress percentage as a double from a progress report.
 */
using DataServices.Domain;

namespace Services.HelperClasses
{
    public interface IProgressReportPercentageCalculator
    {
        double GetProgressPercentage(ProgressReport progressReport);
    }
}
