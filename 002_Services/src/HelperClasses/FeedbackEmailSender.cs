/*
 * Sends user feedback as a plain-text mail. It logs an analytics event, fills the injected mail
 * model from environment settings with local defaults, and passes it to the mail service. Any
 * failure, including a port setting that is not a number, is tracked and rethrown.
 */
using System;
using System.Threading.Tasks;

namespace Services.HelperClasses
{
    /// <summary>
    /// Mails the user's feedback to the feedback address. The mail server and the addresses are
    /// settings (environment variables): FEEDBACK_SMTP_HOST, FEEDBACK_SMTP_PORT, FEEDBACK_MAIL_FROM,
    /// FEEDBACK_MAIL_TO, FEEDBACK_SMTP_USERNAME and FEEDBACK_SMTP_PASSWORD.
    /// </summary>
    public class FeedbackEmailSender : IFeedbackEmailSender
    {
        private readonly IEmailServices _emailServices;
        private readonly IEmailServiceModel _emailServiceModel;
        private readonly IErrorTracker _errorTracker;
        private readonly IEventTracker _eventTracker;

        public FeedbackEmailSender(IEmailServices emailServices, IEmailServiceModel emailServiceModel,
            IErrorTracker errorTracker, IEventTracker eventTracker)
        {
            _emailServices = emailServices;
            _emailServiceModel = emailServiceModel;
            _errorTracker = errorTracker;
            _eventTracker = eventTracker;
        }

        public async Task SendFeedbackEmail(string message)
        {
            try
            {
                // The event is logged before anything can fail, so attempts are counted even when
                // the mail does not go out.
                _eventTracker.TrackEvent(nameof(SendFeedbackEmail));
                _emailServiceModel.Host = Setting("FEEDBACK_SMTP_HOST", "localhost");
                // The port text must be a whole number; a value such as "abc" makes int.Parse
                // throw, and the catch tracks and rethrows it.
                _emailServiceModel.Port = int.Parse(Setting("FEEDBACK_SMTP_PORT", "8025"));
                // An empty user name makes the mail service send without a login.
                _emailServiceModel.Username = Setting("FEEDBACK_SMTP_USERNAME", "");
                _emailServiceModel.Password = Setting("FEEDBACK_SMTP_PASSWORD", "");
                _emailServiceModel.From = Setting("FEEDBACK_MAIL_FROM", "app@localhost");
                _emailServiceModel.To = Setting("FEEDBACK_MAIL_TO", "feedback@localhost");
                _emailServiceModel.Subject = "Feedback";
                _emailServiceModel.Body = message;
                _emailServiceModel.IsHtml = false;

                // The same injected model instance is overwritten field by field on each call.
                await _emailServices.SendEmail(_emailServiceModel);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
                throw;
            }
        }

        private static string Setting(string name, string defaultValue)
        {
            var value = Environment.GetEnvironmentVariable(name);
            // An unset variable and an empty one both fall back to the default.
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
