/*
 * Wraps Xamarin.Essentials permission requests for SMS and for reading contacts, tracking any
 * exception instead of letting it reach the caller.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Services.HelperClasses.PermissionsHelpers
{
    public class PermissionsChecker : IPermissionsChecker
    {
        private readonly IErrorTracker _errorTracker;
        private readonly IEventTracker _eventTracker;


        public PermissionsChecker(
            IErrorTracker errorTracker,
            IEventTracker eventTracker)
        {
            _errorTracker = errorTracker;
            _eventTracker = eventTracker;
        }
        
        public async Task<bool> RequestSmsPermissionAsync()
        {
            try
            {
                // Prompts if needed and returns true only for Granted. Any other status gives
                // false, as does an exception.
                return await Permissions.RequestAsync<Permissions.Sms>() == PermissionStatus.Granted;
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return false;
        }

        public async Task RequestContactsPermissionAsync()
        {
            try
            {
                // The resulting status is discarded, so callers learn nothing about the outcome.
                await Permissions.RequestAsync<Permissions.ContactsRead>();
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }
    }
}
