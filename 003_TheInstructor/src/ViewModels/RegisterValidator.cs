/*
 * Validates registration input in a fixed order (email, password, then agreement to the terms).
 * Returns the first failure message, or an empty string when all pass. The check finishes
 * synchronously inside the returned task.
 */
using System.Threading.Tasks;

namespace TheInstructor.ViewModels
{
    public class RegisterValidator : IRegisterValidator
    {
        public async Task<string> ValidationMessage(string email, string password, bool hasAgreedTerms)
        {
            if (string.IsNullOrEmpty(email))
            {
                return "Email cannot be empty";
            }

            if (string.IsNullOrEmpty(password))
            {
                return "Password cannot be empty";
            }

            if (!hasAgreedTerms)
            {
                return "Please accept the terms of use. Thank you";
            }

            return string.Empty;

        }
    }
}
