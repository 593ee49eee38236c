/*
 * Contract for an exception log record that carries only the message text.
 */
namespace DataServices.Domain.Interfaces;

public interface IExceptionLogDataModel{
    string ExceptionMessage { get; set; }
}
