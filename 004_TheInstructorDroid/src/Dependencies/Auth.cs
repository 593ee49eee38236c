/*
 * Wraps Firebase email and password authentication behind IAuth: creating an account and setting
 * its display name, signing in, and reading or acting on the signed-in user. Most members read
 * FirebaseAuth.Instance.CurrentUser, which creating an account or signing in sets. Failures from
 * registration and sign-in come back as plain exceptions with prefixed messages. The email getter
 * and the verification sender instead turn failures into an empty string or false.
 */
using Firebase.Auth;
using System;
using System.Threading.Tasks;
using Services.HelperClasses.Firebase;

namespace TheInstructor.Droid.Dependencies
{
    public class Auth : IAuth
    {
        public async Task<bool> RegisterUser(string name,string email, string password)
        {
            try
            {
                await FirebaseAuth.Instance.CreateUserWithEmailAndPasswordAsync(email, password);

                var profileUpdate = new UserProfileChangeRequest.Builder();
                
                profileUpdate.SetDisplayName(name);
                
                var profileChangeRequest = profileUpdate.Build();
                // Read right after the account is created, because creation signs that new account
                // in, so the display name goes to it.
                var user = FirebaseAuth.Instance.CurrentUser;
                
                // If this update fails, the account stays created but the method still throws.
                await user.UpdateProfileAsync(profileChangeRequest);
                
                return true;
            }
            catch (Exception ex)
            {
                // Only the message is kept, so callers lose the Firebase exception type and its
                // stack trace.
                throw new Exception("Error: " + ex.Message);
            }
        }
        
        public async Task<bool> AuthenticateUser(string email, string password)
        {
            try
            {
                await FirebaseAuth.Instance.SignInWithEmailAndPasswordAsync(email, password);
                return true;
            }
            catch (FirebaseAuthInvalidUserException ex)
            {
                // Firebase raises this when the account does not exist or is disabled; other
                // sign-in failures go to the general handler below.
                throw new Exception("Invalid Credentials: " + ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception("Error: " + ex.Message);
            }
        }


        public bool IsAuthenticated() => FirebaseAuth.Instance.CurrentUser != null;

        
        /// <summary>
        /// When no user is signed in, an empty string is returned in place of an email.
        /// </summary>
        public string GetCurrentUserEmail()
        {
            try
            {
                var user = FirebaseAuth.Instance.CurrentUser;
                return user.Email;
            }
            catch (Exception e)
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Throws NullReferenceException when no user is signed in, unlike IsAuthenticated and
        /// EmailIsVerified, which check for null.
        /// </summary>
        public string GetCurrentUserId() => FirebaseAuth.Instance.CurrentUser.Uid;

        
        public DateTime GetCurrentUserCreatedDate()
        {
            var metadata = FirebaseAuth.Instance.CurrentUser.Metadata;
            var millis = metadata?.CreationTimestamp;
            // CreationTimestamp is in milliseconds, so dividing by 1000 gives whole seconds: 1500
            // ms becomes 1 s. The DateTime holds the UTC time.
            return DateTimeOffset.FromUnixTimeSeconds(millis.Value / 1000).DateTime;
        }

        public bool EmailIsVerified() => FirebaseAuth.Instance.CurrentUser?.IsEmailVerified ?? false;
        

        public bool SendEmailVerification()
        {
            var user = FirebaseAuth.Instance.CurrentUser;
            try
            {
                if (user != null && !string.IsNullOrEmpty(user.Email))
                {
                    // The returned task is not awaited, so true means the send was requested, and
                    // a later failure never reaches the catch.
                    user.SendEmailVerification();
                    return true;
                }
            }
            catch (Exception)
            {
            }
            
            return false;

        }


        public bool SendForgotPasswordEmail(string email)
        {
            try
            {
                // Not awaited either, so only failures raised while starting the request are
                // rethrown.
                FirebaseAuth.Instance.SendPasswordResetEmail(email);
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public async Task<bool> UnsubscribeUser()
        {
            // A Firebase failure here propagates unwrapped, unlike in RegisterUser and
            // AuthenticateUser.
            await FirebaseAuth.Instance.CurrentUser.DeleteAsync();
            
            return true;
        }
    }
}
