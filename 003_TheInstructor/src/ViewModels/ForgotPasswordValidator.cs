/*
 * Returns "Email cannot be empty" for a null or empty email, and otherwise an empty string,
 * meaning valid.
 */
using System.Threading.Tasks;
using Services.HelperClasses;

namespace TheInstructor.ViewModels
{
    public class ForgotPasswordValidator : IForgotPasswordValidator
    {
        public async Task<string> ValidationMessage(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return "Email cannot be empty";
            }

            return string.Empty;

        }
    }
}
