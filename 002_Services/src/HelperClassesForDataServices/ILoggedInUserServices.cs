/*
 * Declares asynchronous reading of the stored logged-in user and saving of an authenticated user's
 * email and password.
 */
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClassesForDataServices
{
    public interface ILoggedInUserServices
    {
        Task<LoggedInUserDataModel> GetLoggedInUser();
        Task SaveAuthenticatedUser(string email, string password);
    }
}
