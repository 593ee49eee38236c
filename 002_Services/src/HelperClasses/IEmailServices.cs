/*
 * Declares one awaitable operation that sends an email described by an IEmailServiceModel.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses
{
    public interface IEmailServices
    {
        Task SendEmail(IEmailServiceModel emailServiceModel);
    }
}
