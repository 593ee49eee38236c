/*
 * Sends one mail through SMTP from the settings in a mail model. It adds copy recipients and a
 * login only when they are given, and reports any failure to the error tracker before rethrowing
 * it.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;

namespace Services.HelperClasses
{
    public class EmailServices : IEmailServices
    {
        private readonly IErrorTracker _errorTracker;

        public EmailServices(IErrorTracker errorTracker)
        {
            _errorTracker = errorTracker;
        }

        /// <summary>
        /// Sends the mail to the model's SMTP server; a failure is tracked and thrown on.
        /// </summary>
        public async Task SendEmail(IEmailServiceModel emailServiceModel)
        {
            try
            {
                // The message and the client are both disposed when the try block ends, after the
                // send has completed.
                using var message = new MailMessage(emailServiceModel.From, emailServiceModel.To)
                {
                    Subject = emailServiceModel.Subject,
                    Body = emailServiceModel.Body,
                    IsBodyHtml = emailServiceModel.IsHtml
                };
                if (!string.IsNullOrEmpty(emailServiceModel.Cc)) message.CC.Add(emailServiceModel.Cc);
                if (!string.IsNullOrEmpty(emailServiceModel.Bcc)) message.Bcc.Add(emailServiceModel.Bcc);

                using var client = new SmtpClient(emailServiceModel.Host, emailServiceModel.Port);
                // Without a user name, the client sends with no credentials.
                if (!string.IsNullOrEmpty(emailServiceModel.Username))
                {
                    client.Credentials = new NetworkCredential(emailServiceModel.Username, emailServiceModel.Password);
                }

                await client.SendMailAsync(message);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
                // Rethrowing passes the same exception on, so callers such as FeedbackEmailSender
                // also see the failure.
                throw;
            }
        }
    }
}
