/*
 * Declares an asynchronous check of email, password and terms agreement that yields a string.
 */
using System.Threading.Tasks;

namespace TheInstructor.ViewModels
{
    public interface IRegisterValidator
    {
       Task<string> ValidationMessage(string email,string password,bool hasAgreedTerms);
    }
}
