/*
 * Declares a synchronous check of an email and password that returns a message string.
 */
namespace TheInstructor.ViewModels
{
    public interface ILoginValidator
    {
        string ValidationMessage(string email, string password);
    }
}
