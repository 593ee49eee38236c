/*
 * Holds the settings of one mail: the SMTP server, port and login, the sender, the recipients, the
 * subject and body, and whether the body is HTML. EmailServices reads them when sending.
 */
namespace Services.HelperClasses
{
    public class EmailServiceModel : IEmailServiceModel
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Cc { get; set; }
        public string Bcc { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool IsHtml { get; set; }
    }
}
