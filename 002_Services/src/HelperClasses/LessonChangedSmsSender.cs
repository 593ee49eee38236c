/*
 * Texts a student that their lesson was changed, building the message from the student's first
 * name and the lesson's display time and duration. Failures while loading the student or building
 * the text are tracked and stop the send.
 */
using System;
using System.Threading.Tasks;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;
using Xamarin.Essentials;

namespace Services.HelperClasses
{
    public class LessonChangedSmsSender : ILessonChangedSmsSender
    {
        private readonly IClientsServices _clientsServices;
        private readonly ILessonTimesFunctions _lessonTimesFunctions;
        private readonly ISmsClient _smsClient;
        private readonly IErrorTracker _errorTracker = new ErrorTracker();
        private readonly IEventTracker _eventTracker = new EventTracker();

        public LessonChangedSmsSender(
            IClientsServices clientsServices,
            ILessonTimesFunctions lessonTimesFunctions,
            ISmsClient smsClient)
        {
            _clientsServices = clientsServices;
            _lessonTimesFunctions = lessonTimesFunctions;
            _smsClient = smsClient;
        }

        public async Task SendLessonChangedSMSToStudent(LessonDataModel lesson)
        {
            try
            {
                var student = await _clientsServices.GetById(lesson.StudentId);
                // The text reads like "Hi <first name>, your lesson has been Updated. It will be
                // on <dd-MMM h:mm tt> for 1 hour and 30 minutes". A null student throws here and
                // ends in the catch.
                var messageTxt = "Hi " + student.FirstName + ", your lesson has been Updated. It will be on " +
                                 _lessonTimesFunctions.GetLessonTimeForDisplay(lesson) + " for " +
                                 _lessonTimesFunctions.GetDuration(lesson);
                // SendSMS returns void, so errors while composing are handled inside SmsClient,
                // not by this catch.
                _smsClient.SendSMS(student.PhoneNumber, messageTxt);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }
    }
}
