/*
 * Wraps IAuth for sign-up, sign-in and account queries, and trims email addresses before passing
 * them on. Registration is followed by a sign-in and a verification email. A login saved by
 * ILoggedInUserServices can be replayed to sign in again. Most other methods pass straight through
 * to IAuth.
 */
using System;
using System.Threading.Tasks;
using Services.HelperClassesForDataServices;

namespace Services.HelperClasses.Firebase
{
    public class FirebaseAuthHelper : IFirebaseAuthHelper
    {
        private readonly IAuth _auth;
        private readonly ILoggedInUserServices _loggedInUserServices;

        public FirebaseAuthHelper(IAuth auth, ILoggedInUserServices loggedInUserServices)
        {
            _auth = auth;
            _loggedInUserServices = loggedInUserServices;
        }

        public async Task<bool> RegisterUser(string name, string email, string password)
        {
            var userRegisteredSuccessfully =
                await _auth.RegisterUser(name, email.Trim(), password);

            if (userRegisteredSuccessfully)
            {
                // Signs in straight after registration. The verification email is sent only if
                // that sign-in succeeded and IAuth also reports an authenticated user.
                var signInSuccess = await AuthenticateUser(email.Trim(), password);

                if (signInSuccess && IsAuthenticated())
                {
                    _auth.SendEmailVerification();
                }
            }

            // The result reflects registration alone. A failed sign-in or a failed verification
            // send still returns true, and the send result is ignored.
            return userRegisteredSuccessfully;
        }

        public async Task<bool> AuthenticateUser(string email, string password)
        {
            return await _auth.AuthenticateUser(email.Trim(), password);
        }

        public async Task<bool> IfUserSavedAndAuthenticationSuccess()
        {
            var user =
                await _loggedInUserServices.GetLoggedInUser();
            // With no saved user this returns false without contacting IAuth. Otherwise it uses
            // the stored email and the password read from secure storage. Exceptions from
            // GetLoggedInUser propagate to the caller.
            return user != null && await AuthenticateUser(user.Email.Trim(), user.Password);
        }

        public async Task<bool> UnsubscribeUser()
        {
            return await _auth.UnsubscribeUser();
        }

        public bool IsAuthenticated()
        {
            return _auth.IsAuthenticated();
        }

        public string GetCurrentUserId()
        {
            return _auth.GetCurrentUserId();
        }

        public string GetCurrentUserEmail()
        {
            return _auth.GetCurrentUserEmail();
        }

        public DateTime GetCurrentUserCreatedDate()
        {
            return _auth.GetCurrentUserCreatedDate();
        }

        public bool EmailIsVerified()
        {
            return _auth.EmailIsVerified();
        }

        public bool SendEmailVerification()
        {
            return _auth.SendEmailVerification();
        }

        public bool SendForgotPasswordEmail(string email)
        {
            return _auth.SendForgotPasswordEmail(email.Trim());
        }
    }
}
