/*
 * Stores and restores the remembered login. SaveAuthenticatedUser replaces every stored row with a
 * new one holding the email and writes the password to SecureStorage under a fixed key.
 * GetLoggedInUser takes the first row and fills its Password from that key.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Services.HelperClasses;
using TheInstructor.DataServices.Domain;
using TheInstructor.DataServices.Repositories;
using TheInstructor.DataServices.Repositories.Interfaces;
using Xamarin.Essentials;

namespace Services.HelperClassesForDataServices
{
    /// <summary>
    /// The saved user's email is kept in the database; the password is kept in the phone's secure
    /// storage, so neither the database file nor its cloud backup holds it.
    /// </summary>
    public class LoggedInUserServices : ILoggedInUserServices
    {
        private const string PasswordKey = "LoggedInUserPassword";
        private readonly IErrorTracker _errorTracker = new ErrorTracker();
        private readonly IEventTracker _eventTracker = new EventTracker();

        private readonly IRepository<LoggedInUserDataModel> _repo =
            new Repository<LoggedInUserDataModel>();

        public async Task<LoggedInUserDataModel> GetLoggedInUser()
        {
            try
            {
                var user = (await _repo.GetMany())
                    .FirstOrDefault();
                if (user != null)
                    user.Password = await SecureStorage.GetAsync(PasswordKey);
                return user;
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
                // Errors are reported and then rethrown, so callers such as FirebaseAuthHelper see
                // them.
                throw;
            }
        }

        public async Task SaveAuthenticatedUser(string email, string password)
        {
            var users = await _repo.GetMany();

            foreach (var user in users)
            {
                await _repo.Delete(user);
            }

            var userToInsert = new LoggedInUserDataModel()
            {
                Email = email
            };

            // The password is written before the row is inserted, and nothing is caught. An insert
            // failure therefore leaves the new password stored with no user row.
            await SecureStorage.SetAsync(PasswordKey, password);
            await _repo.Insert(userToInsert);
        }
    }
}
