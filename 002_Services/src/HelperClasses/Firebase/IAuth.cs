/*
 * Declares a user-account contract. Registration, sign-in and unsubscribing are asynchronous and
 * report success as booleans. The remaining calls are synchronous: they query the current user's
 * id, email, creation date and verification state, or send verification and forgotten-password
 * emails.
 */
using System;
using System.Threading.Tasks;

namespace Services.HelperClasses.Firebase
{
    public interface IAuth
    {
        Task<bool> RegisterUser(string name, string email, string password);
        Task<bool> AuthenticateUser(string email, string password);
        bool IsAuthenticated();
        string GetCurrentUserEmail();
        string GetCurrentUserId();
        DateTime GetCurrentUserCreatedDate();
        bool EmailIsVerified();
        bool SendEmailVerification();
        bool SendForgotPasswordEmail(string email);
        Task<bool> UnsubscribeUser();
    }
}
