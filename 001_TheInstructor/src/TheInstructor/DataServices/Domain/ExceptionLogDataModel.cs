/*
 * Stores an exception message as a row keyed by the inherited Id.
 */
using DataServices.Domain.Interfaces;

namespace TheInstructor.DataServices.Domain;

public class ExceptionLogDataModel : CommonDataModel, IExceptionLogDataModel
{
    public string ExceptionMessage { get; set; }
}
