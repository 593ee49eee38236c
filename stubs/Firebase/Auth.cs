// Stand-in for Firebase Auth (the sign-in service). Accounts are kept in memory. A new account is
// unverified until its owner follows the link in the verification mail, which FollowVerificationLink
// does for tests and tries; the mails it would send are recorded instead.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    public class FirebaseAuthException : Exception
    {
        public FirebaseAuthException(string message) : base(message) { }
    }

    public class FirebaseAuthInvalidUserException : FirebaseAuthException
    {
        public FirebaseAuthInvalidUserException(string message) : base(message) { }
    }

    public class FirebaseAuthInvalidCredentialsException : FirebaseAuthException
    {
        public FirebaseAuthInvalidCredentialsException(string message) : base(message) { }
    }

    public class FirebaseAuthUserCollisionException : FirebaseAuthException
    {
        public FirebaseAuthUserCollisionException(string message) : base(message) { }
    }

    public interface IAuthResult
    {
        FirebaseUser User { get; }
    }

    public class FirebaseUserMetadata
    {
        public long CreationTimestamp { get; internal set; }
    }

    public class UserProfileChangeRequest
    {
        public string DisplayName { get; private set; }

        public class Builder
        {
            private string _displayName;

            public Builder SetDisplayName(string displayName)
            {
                _displayName = displayName;
                return this;
            }

            public UserProfileChangeRequest Build() => new UserProfileChangeRequest { DisplayName = _displayName };
        }
    }

    public class FirebaseUser : IAuthResult
    {
        internal string Password { get; set; }
        public string Uid { get; } = Guid.NewGuid().ToString("N");
        public string Email { get; internal set; }
        public string DisplayName { get; private set; }
        public bool IsEmailVerified { get; internal set; }
        public FirebaseUserMetadata Metadata { get; } = new FirebaseUserMetadata();
        FirebaseUser IAuthResult.User => this;

        public Task UpdateProfileAsync(UserProfileChangeRequest request)
        {
            DisplayName = request.DisplayName;
            return Task.CompletedTask;
        }

        public Android.Gms.Tasks.Task SendEmailVerification()
        {
            lock (FirebaseAuth.VerificationMails) FirebaseAuth.VerificationMails.Add(Email);
            Console.WriteLine($"[sign-in] verification mail sent to {Email}");
            return new Android.Gms.Tasks.Task(null);
        }

        public Task DeleteAsync()
        {
            // Deletion always succeeds here, while Firebase may refuse it when the last sign-in is
            // not recent.
            FirebaseAuth.Instance.Remove(this);
            return Task.CompletedTask;
        }
    }

    public class FirebaseAuth
    {
        /// <summary>
        /// Accounts live only in this process's memory, so they and the signed-in CurrentUser are
        /// gone when it ends, unlike Firebase, which keeps accounts on its server and the session
        /// on the device.
        /// </summary>
        private readonly Dictionary<string, FirebaseUser> _accounts = new Dictionary<string, FirebaseUser>(StringComparer.OrdinalIgnoreCase);

        public static FirebaseAuth Instance { get; } = new FirebaseAuth();

        /// <summary>The addresses each verification mail went to.</summary>
        public static List<string> VerificationMails { get; } = new List<string>();

        /// <summary>The addresses each password-reset mail went to.</summary>
        public static List<string> PasswordResetMails { get; } = new List<string>();

        public FirebaseUser CurrentUser { get; private set; }

        public Task<IAuthResult> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            lock (_accounts)
            {
                if (_accounts.ContainsKey(email))
                    throw new FirebaseAuthUserCollisionException("The email address is already in use by another account.");
                // A short password throws the base invalid-credentials type here, while Firebase
                // throws its weak-password subclass of it, so a catch of the weak-password type
                // never fires against this stub.
                if (string.IsNullOrEmpty(password) || password.Length < 6)
                    throw new FirebaseAuthInvalidCredentialsException("The password must be 6 characters long or more.");
                var user = new FirebaseUser { Email = email, Password = password };
                user.Metadata.CreationTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                _accounts[email] = user;
                CurrentUser = user;
                return Task.FromResult<IAuthResult>(user);
            }
        }

        public Task<IAuthResult> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            lock (_accounts)
            {
                if (!_accounts.TryGetValue(email, out var user))
                    throw new FirebaseAuthInvalidUserException("There is no user record corresponding to this identifier.");
                if (user.Password != password)
                    throw new FirebaseAuthInvalidCredentialsException("The password is invalid or the user does not have a password.");
                CurrentUser = user;
                return Task.FromResult<IAuthResult>(user);
            }
        }

        public Android.Gms.Tasks.Task SendPasswordResetEmail(string email)
        {
            lock (_accounts)
            {
                if (!_accounts.ContainsKey(email))
                    return new Android.Gms.Tasks.Task(null, new FirebaseAuthInvalidUserException("There is no user record corresponding to this identifier."));
            }
            lock (PasswordResetMails) PasswordResetMails.Add(email);
            Console.WriteLine($"[sign-in] password reset mail sent to {email}");
            return new Android.Gms.Tasks.Task(null);
        }

        public void SignOut() => CurrentUser = null;

        /// <summary>For tests and tries: the owner of the address follows the link in the verification mail.</summary>
        public void FollowVerificationLink(string email)
        {
            lock (_accounts) _accounts[email].IsEmailVerified = true;
        }

        internal void Remove(FirebaseUser user)
        {
            lock (_accounts) _accounts.Remove(user.Email);
            if (CurrentUser == user) CurrentUser = null;
        }
    }
}
