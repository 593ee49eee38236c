/*
 * Contract for one chart entry, made of a name, a value and an ordinal.
 */
namespace TheInstructor.DataServices.Domain.Interfaces;
public interface IChartCountDataModel
{
    string Name { get; set; }
    double Value { get; set; }
    double Ordinal { get; set; }
}
