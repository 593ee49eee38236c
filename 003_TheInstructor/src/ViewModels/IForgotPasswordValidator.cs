/*
 * Declares an asynchronous check of one email that yields a message string.
 */
using System.Threading.Tasks;

namespace TheInstructor.ViewModels
{
    public interface IForgotPasswordValidator
    {
        Task<string> ValidationMessage(string email);
    }
}
