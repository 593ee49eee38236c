/*
 * Runs a feedback form: the user types a message of up to 512 characters, which is sent as an
 * email along with the signed-in user's email address and whether they agree to be contacted. The
 * constructor builds the services from Factory, sets the page texts, reads the email once and
 * wires the commands. Each text change refreshes the remaining-character text and its colour
 * through two fetchers. A successful send shows the status text and clears the form. IsBusy is set
 * during a send, and the review and store-listing commands do nothing while it is true.
 */
using System;
using System.Collections.Generic;
using Services.HelperClasses;
using Services.HelperClasses.Firebase;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class FeedbackViewModel : BaseViewModel
    {

        public FeedbackViewModel()
        {
            // The services are built before GetEmail is called below, since GetEmail needs
            // _firebaseHelper and _errorTracker.
            _errorTracker = Factory.ErrorTracker();
            _eventTracker = Factory.EventTracker();
            _feedbackEmailSender = Factory.FeedbackEmailSender();
            _remainingCharacterColourFetcher = Factory.RemainingCharacterColourFetcher();
            _charactersCountFetcher = Factory.CharactersCountFetcher();
            _inAppReviewRequester = Factory.InAppReviewRequester();
            _firebaseHelper = Factory.FirebaseAuthHelper();
            _appStoreListingOpener = Factory.InAppStoreListingOpener();
            Title = "Suggestions and Feedback";
            // The email shown is read when the page is built and read again on submit.
            Email = GetEmail();

            IsContactable = true;

            FeedbackHeading = "We value your input!";
            FeedbackSubheading = "Your feedback is crucial in helping us improve.";
            FeedbackParagraph1 = "Please share your feedback, and let's continue making our service exceptional together!";
            SubmissionStatusVisible = false;
            SubmissionStatus = "We have received your feedback. Thank you.";
            // The counter starts at the full limit of 512, matching an empty message.
            // ToggleVisibility sets the same text after a send.
            CharacterCount = "Characters: 512";
            SubmitFeedbackCommand = new Command(ExecuteSubmitFeedbackCommand);
            TextChangedCommand = new Command(ExecuteTextChangedCommand);

            // Gray is the starting colour until the first text change asks the colour fetcher.
            RemainingCharacterCountTextColor = Color.Gray;
            SendReviewCommand = new Command(SendReviewClick);
            OpenStoreListingCommand = new Command(OpenStoreListingClick);
        }

        private readonly IErrorTracker _errorTracker;
        private readonly IEventTracker _eventTracker;
        private readonly IFeedbackEmailSender _feedbackEmailSender;
        private readonly IRemainingCharacterColourFetcher _remainingCharacterColourFetcher;
        private readonly ICharactersCountFetcher _charactersCountFetcher;
        private readonly IInAppReviewRequester _inAppReviewRequester;
        private IFirebaseAuthHelper _firebaseHelper;
        private IInAppStoreListingOpener _appStoreListingOpener;
        private string feedbackHeading;
        private string feedbackSubheading;
        private string feedbackParagraph1;
        private string submissionStatus;
        private bool submissionStatusVisible;
        private string characterCount;
        private string message;
        private string email;
        private bool isContactable;

        public string FeedbackHeading
        {
            get => feedbackHeading;
            set
            {
                if (string.Equals(feedbackHeading, value, StringComparison.Ordinal))
                    return;

                feedbackHeading = value;
                OnPropertyChanged();
            }
        }

        public string FeedbackSubheading
        {
            get => feedbackSubheading;
            set
            {
                if (string.Equals(feedbackSubheading, value, StringComparison.Ordinal))
                    return;

                feedbackSubheading = value;
                OnPropertyChanged();
            }
        }

        public string FeedbackParagraph1
        {
            get => feedbackParagraph1;
            set
            {
                if (string.Equals(feedbackParagraph1, value, StringComparison.Ordinal))
                    return;

                feedbackParagraph1 = value;
                OnPropertyChanged();
            }
        }

        public string SubmissionStatus
        {
            get => submissionStatus;
            set
            {
                if (string.Equals(submissionStatus, value, StringComparison.Ordinal))
                    return;

                submissionStatus = value;
                OnPropertyChanged();
            }
        }

        public bool SubmissionStatusVisible {
            get => submissionStatusVisible;
            set
            {
                if (submissionStatusVisible == value)
                    return;

                submissionStatusVisible = value;
                OnPropertyChanged();
            }
        }

        public Command SubmitFeedbackCommand { get; }
        public Command TextChangedCommand { get; }
        public string CharacterCount {
            get => characterCount;
            set
            {
                if (string.Equals(characterCount, value, StringComparison.Ordinal))
                    return;

                characterCount = value;
                OnPropertyChanged();
            }
        }

        public Color RemainingCharacterCountTextColor
        {
            get => remainingCharacterCountTextColor;
            set
            {
                if (remainingCharacterCountTextColor == value)
                    return;

                remainingCharacterCountTextColor = value;
                OnPropertyChanged();
            }
        }

        public string Message {
            get => message;
            set
            {
                if (string.Equals(message, value, StringComparison.Ordinal))
                    return;

                message = value;
                OnPropertyChanged();
            }
        }

        public string Email {
            get => email;
            set
            {
                if (string.Equals(email, value, StringComparison.Ordinal))
                    return;

                email = value;
                OnPropertyChanged();
            }
        }

        public bool IsContactable {
            get => isContactable;
            set
            {
                if (isContactable == value)
                    return;

                isContactable = value;
                OnPropertyChanged();
            }
        }

        public Command SendReviewCommand { get; }
        private Color remainingCharacterCountTextColor;

        public Command OpenStoreListingCommand { get; }

        /// <summary>
        /// Hide reads IsBusy each time it is asked.
        /// </summary>
        public bool Hide => IsBusy;
        /// <summary>
        /// Opens the app's store listing unless a feedback send is in progress.
        /// </summary>
        private void OpenStoreListingClick()
        {
            if (IsBusy)
                return;
            _appStoreListingOpener.OpenStoreListing();
        }
        /// <summary>
        /// Asks for an in-app review, skipped while a send is in progress.
        /// </summary>
        private async void SendReviewClick()
        {
            if (IsBusy)
                return;

            await _inAppReviewRequester.RequestReview();
        }

        private async void ExecuteSubmitFeedbackCommand()
        {
            try
            {
                _eventTracker.TrackEvent("ExecuteSubmitFeedbackCommand");
                // The email is read again so that it reflects the user signed in at send time. An
                // empty result leaves out the "Email from" part.
                Email = GetEmail();
                // When there is an email and IsContactable is true, the body becomes "Email from:
                // " + email + ". Can be contactable. " + Message. With no email it starts at "Can
                // be contactable. ".
                var emailMessageString = string.IsNullOrEmpty(Email) ? "" : "Email from: " + Email + ". ";
                var contactableMessageString = IsContactable ? "Can be contactable. " : "Cannot be contactable. ";
                
                // A message must hold between 1 and 512 characters.
                if(Message is null || Message.Length<=0 || Message.Length > 512)
                {
                    await Application.Current.MainPage.DisplayAlert("Message Size", "Please enter between 1 and 512 characters. Thank you.", "OK");
                    return;
                }

                // IsBusy blocks the review and store buttons while sending. It is reset after
                // success and in the catch.
                IsBusy = true;
                // The 512 limit applies to Message alone; the email and contact prefixes are added
                // on top of it.
                await _feedbackEmailSender.SendFeedbackEmail(emailMessageString+ contactableMessageString + Message);
                IsBusy = false;
                // Reached only after a successful send: shows the status and clears the message.
                ToggleVisibility();
            }
            catch (Exception exception)
            {
                // A failed send frees the review and store buttons again and tells the user; the
                // message stays in the box to be sent again.
                IsBusy = false;
                var parameters = new Dictionary<string, string>
                {
                    { "PageName", "FeedbackPage" },
                    { "MethodName", "ExecuteSubmitFeedbackCommand" }
                };
                _errorTracker.TrackError(exception, parameters);
                await Application.Current.MainPage.DisplayAlert("Feedback Failed", "Your feedback could not be sent. Please try again later.", "OK");
            }
        }

        /// <summary>
        /// Returns the current user's email only when it contains "@". Any other value gives an
        /// empty string, and a failure to read it is tracked and also gives an empty string.
        /// </summary>
        private string GetEmail()
        {
            var email = string.Empty;
            try
            {
                email = _firebaseHelper.GetCurrentUserEmail();
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }

            return !email.Contains("@") ? "" : email;
        }

        /// <summary>
        /// Only turns the status on; it also clears Message and resets the counter text to the full
        /// 512.
        /// </summary>
        private void ToggleVisibility()
        {
            SubmissionStatusVisible = true;
            Message = "";
            CharacterCount = "Characters: 512";
        }

        /// <summary>
        /// Bound to the editor's text change. Errors are reported with the page and method names.
        /// </summary>
        private void ExecuteTextChangedCommand()
        {
            try
            {
                UpdateCharacterCount();
            }
            catch (Exception exception)
            {
                var parameters = new Dictionary<string, string>
                {
                    { "PageName", "FeedbackPage" },
                    { "MethodName", "ExecuteTextChangedCommand" }
                };
                _errorTracker.TrackError(exception, parameters);
            }
        }

        /// <summary>
        /// Both fetchers take the current message length, for example 12 when twelve characters are
        /// typed, and their results replace the shown colour and count text. If Message is null,
        /// reading its Length throws; the error is tracked here and both values stay as they were.
        /// </summary>
        private void UpdateCharacterCount()
        {
            try
            {
                RemainingCharacterCountTextColor = _remainingCharacterColourFetcher.RemainingCharacterCountColour(Message.Length);
                CharacterCount = _charactersCountFetcher.RemainingCharactersCount(Message.Length);
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
        }
    }
}
