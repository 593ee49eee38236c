/*
 * Declares one void operation that sends message text to a phone number by SMS.
 */
namespace Services.HelperClasses
{
    public interface ISmsClient
    {
        void SendSMS(string phoneNumber, string messageText);
    }
}
