/*
 * Sends a lesson reminder to a student: the message generator builds the text and the SMS client
 * opens it for the student's phone number.
 */
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public class SmsLessonReminderSender : ISmsLessonReminderSender
    {
        private readonly ISmsClient _smsClient;
        private readonly IReminderSmsMessageGenerator _reminderSmsMessageGenerator;

        public SmsLessonReminderSender(
            ISmsClient smsClient,
            IReminderSmsMessageGenerator reminderSmsMessageGenerator)
        {
            _smsClient = smsClient;
            _reminderSmsMessageGenerator = reminderSmsMessageGenerator;
        }
        
        public void SendStudentSmsReminder(LessonDataModel lesson, ClientDataModel student)
        {
            var messageTxt = _reminderSmsMessageGenerator
                .GenerateReminderMessage(lesson, student);

            // SendSMS returns void, so this method returns before the compose screen appears.
            _smsClient.SendSMS(student.PhoneNumber, messageTxt);
        }
    }
}
