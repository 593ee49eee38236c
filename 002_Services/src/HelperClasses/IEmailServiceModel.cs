/*
 * Declares the settable fields of one outgoing email: server host, port, username and password,
 * sender, the To, Cc and Bcc recipients, subject, body, and an HTML flag.
 */
namespace Services.HelperClasses
{
    public interface IEmailServiceModel
    {
        string Host { get; set; }
        int Port { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        string From { get; set; }
        string To { get; set; }
        string Cc { get; set; }
        string Bcc { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
        bool IsHtml { get; set; }
    }
}
