/*
 * Sends a student an SMS saying a lesson is cancelled. The call is first recorded as an event,
 * then the text comes from ICancellationMessageGenerator, and the SMS goes to the client's phone
 * number. All three steps run inside one try block.
 */
using System;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses.CreateLessonHelpers
{
    public class LessonCancellationSmsSender : ILessonCancellationSmsSender
    {
        private readonly ISmsClient _smsClient;
        private readonly IEventTracker _eventTracker;
        private readonly IErrorTracker _errorTracker;
        private readonly ICancellationMessageGenerator _cancellationMessageGenerator;

        public LessonCancellationSmsSender(ISmsClient smsClient, IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ICancellationMessageGenerator cancellationMessageGenerator)
        {
            _smsClient = smsClient;
            _eventTracker = eventTracker;
            _errorTracker = errorTracker;
            _cancellationMessageGenerator = cancellationMessageGenerator;
        }

        public void SendStudentCancellationSMS(ClientDataModel client, LessonDataModel lesson)
        {
            try
            {
                _eventTracker.TrackEvent(nameof(SendStudentCancellationSMS));
                var message = _cancellationMessageGenerator.GenerateCancellationMessage(client, lesson);
                _smsClient.SendSMS(client.PhoneNumber, message);
            }
            catch (Exception e)
            {
                // Any failure, whether in tracking, in building the message or in sending, is
                // reported and swallowed, so callers get no sign that the SMS was not sent. If
                // tracking fails, nothing is sent.
                _errorTracker.TrackError(e);
            }
        }
    }
}
