/*
 * Opens the device's SMS compose screen filled in with a number and text, switching to the main
 * thread first. Sending itself is left to the user on that screen.
 */
using System;
using System.Threading.Tasks;
using Services.HelperClasses.PermissionsHelpers;
using Xamarin.Essentials;
using Permissions = Xamarin.Essentials.Permissions;
using Sms = Xamarin.Essentials.Sms;
using SmsMessage = Xamarin.Essentials.SmsMessage;

namespace Services.HelperClasses
{
    
    public class SmsClient : ISmsClient
    {
        private readonly IPermissionsChecker _permissionsChecker;
        private readonly IErrorTracker _errorTracker = new ErrorTracker();
        private readonly IEventTracker _eventTracker = new EventTracker();

        public SmsClient(
            IPermissionsChecker permissionsChecker)
        {
            _permissionsChecker = permissionsChecker;
        }

        /// <summary>
        /// async void: callers cannot await or observe failures. The compose screen is opened on
        /// the main (UI) thread; errors while composing are caught inside SendViaCompose.
        /// </summary>
        public async void SendSMS(string phoneNumber, string messageText)
        {
            try
            {
                // BeginInvokeOnMainThread only queues the work, so SendSMS returns before the
                // compose screen opens and this catch sees only scheduling errors.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => SendViaCompose(phoneNumber, messageText));
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        private async void SendViaCompose(string phoneNumber, string messageText)
        {
            try
            {
                // The single number is wrapped in an array because SmsMessage takes a list of
                // recipients.
                await Sms.ComposeAsync(new SmsMessage(messageText, new[] {phoneNumber}));
            }
            catch (FeatureNotSupportedException fbsEx)
            {
                // Thrown where the device cannot compose SMS; it is tracked the same way as any
                // other error.
                _errorTracker.TrackError(fbsEx);
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }
        }
    }
}
