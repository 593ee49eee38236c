/*
 * Contract for an access log entry identified by a username.
 */
namespace TheInstructor.DataServices.Domain.Interfaces;


public interface IAccessLogDataModel
{
    string Username { get; set; }
}
