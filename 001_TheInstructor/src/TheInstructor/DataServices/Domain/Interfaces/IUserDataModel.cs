/*
 * Contract for the stored email and password of a user.
 */
namespace TheInstructor.DataServices.Domain.Interfaces;

public interface IUserDataModel
{
    string Email { get; set; }
    string Password { get; set; }
}
