/*
 * Texts a student that a lesson is booked: it logs an event, builds the message, and hands it to
 * the SMS client with the student's phone number.
 */
using System;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public class LessonBookedSmsSender : ILessonBookedSmsSender
    {
        private readonly IEventTracker _eventTracker;
        private readonly IErrorTracker _errorTracker;
        private readonly ISmsClient _smsClient;
        private readonly ILessonBookedSmsMessageGenerator _messageGenerator;

        public LessonBookedSmsSender(IEventTracker eventTracker, IErrorTracker errorTracker,
            ISmsClient smsClient, ILessonBookedSmsMessageGenerator messageGenerator)
        {
            _eventTracker = eventTracker;
            _errorTracker = errorTracker;
            _smsClient = smsClient;
            _messageGenerator = messageGenerator;
        }

        public void SendStudentSMS(ClientDataModel student, LessonDataModel lesson)
        {
            try
            {
                // The event is logged before the message is built, so it is counted even when
                // sending fails.
                _eventTracker.TrackEvent(nameof(SendStudentSMS));
                var message = _messageGenerator.GenerateMessage(student, lesson);
                _smsClient.SendSMS(student.PhoneNumber, message);
            }
            catch (Exception e)
            {
                // The error is tracked and not rethrown, so callers never see a failed send.
                _errorTracker.TrackError(e);
            }
        }
    }
}
