/*
 * Checks login input in order, email first, and returns the first empty-field message, or an empty
 * string when both fields have text.
 */
namespace TheInstructor.ViewModels
{
    public class LoginValidator : ILoginValidator
    {
        public string ValidationMessage(string email, string password)
        {
            if (string.IsNullOrEmpty(email))
            {
                return "Email cannot be empty";
            }

            if (string.IsNullOrEmpty(password))
            {
                return "Password cannot be empty";
            }

            return string.Empty;
        }
    }
}
