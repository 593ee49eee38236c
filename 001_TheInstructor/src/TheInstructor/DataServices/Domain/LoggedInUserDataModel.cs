/*
 * Stores the logged-in user's email and password as one row keyed by Id.
 */
using TheInstructor.DataServices.Domain.Interfaces;

namespace TheInstructor.DataServices.Domain;
public class LoggedInUserDataModel : CommonDataModel, IUserDataModel
{
    public virtual string Email { get; set; }
    public virtual string Password { get; set; }
}
