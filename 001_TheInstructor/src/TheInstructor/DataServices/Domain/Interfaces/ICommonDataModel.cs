/*
 * Contract for any record that carries an integer Id.
 */
namespace TheInstructor.DataServices.Domain.Interfaces;
public interface ICommonDataModel
{
    int Id { get; set; }
}
