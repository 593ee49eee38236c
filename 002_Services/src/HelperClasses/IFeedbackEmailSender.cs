/*
 * Declares one awaitable operation that sends a feedback message by email.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses
{
    public interface IFeedbackEmailSender
    {
        Task SendFeedbackEmail(string message);
    }
}
