/*
 * Declares the same account members as IAuth plus one more asynchronous boolean check,
 * IfUserSavedAndAuthenticationSuccess. It covers registration, sign-in, unsubscribing, sending
 * verification and password-reset emails, and queries for the current user's id, email and
 * creation date.
 */
using System;
using System.Threading.Tasks;

namespace Services.HelperClasses.Firebase
{
    public interface IFirebaseAuthHelper
    {
        Task<bool> RegisterUser(string name, string email, string password);
        Task<bool> AuthenticateUser(string email, string password);
        bool IsAuthenticated();
        string GetCurrentUserId();
        string GetCurrentUserEmail();
        DateTime GetCurrentUserCreatedDate();
        bool EmailIsVerified();
        bool SendEmailVerification();
        bool SendForgotPasswordEmail(string email);
        Task<bool> IfUserSavedAndAuthenticationSuccess();
        Task<bool> UnsubscribeUser();
    }
}
