/*
 * Holds the two child view models for the calendar tabs, creating a fresh upcoming-jobs and
 * calendar view model at construction. It asks for an in-app review once the feedback waiting
 * period has run out. Both child properties raise PropertyChanged only when given a different
 * instance.
 */
using Services.HelperClasses;
using Services.HelperClasses.InAppBillingHelpers;

namespace TheInstructor.ViewModels
{
    public class CalendarTabbedPageViewModel : BaseViewModel
    {
        private UpcomingJobsViewModel _upcomingJobsViewModel;
        private CalendarViewModel _calendarViewModel;
        private readonly IFeedbackNonHarassmentPeriodChecker _feedbackNonHarassmentPeriodChecker = Factory.FeedbackNonHarassmentPeriodChecker();
        private readonly IInAppReviewRequester _inAppReviewRequester = Factory.InAppReviewRequester();
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();

        public CalendarTabbedPageViewModel()
        {
            UpcomingJobsViewModel = new UpcomingJobsViewModel();
            CalendarViewModel = new CalendarViewModel();
            // Fire-and-forget from the constructor; the review request completes after
            // construction and its exceptions are sent to the error tracker.
            ShowReviewRequester();
        }

        private async void ShowReviewRequester()
        {
            try
            {
                // Any positive number of days left in the waiting period skips the request. Zero
                // or fewer, for example 0, lets RequestReview run.
                if (await _feedbackNonHarassmentPeriodChecker.DaysRemaining() > 0)
                {
                    return;
                }
                await _inAppReviewRequester.RequestReview();
            }
            catch (System.Exception e)
            {
                // Errors from either the checker or the requester are only tracked, since an async
                // void method has no caller to receive them.
                _errorTracker.TrackError(e);
            }
        }

        public UpcomingJobsViewModel UpcomingJobsViewModel
        {
            get => _upcomingJobsViewModel;
            set
            {
                if (Equals(_upcomingJobsViewModel, value))
                {
                    return;
                }
                _upcomingJobsViewModel = value;
                OnPropertyChanged(nameof(UpcomingJobsViewModel));
            }
        }

        public CalendarViewModel CalendarViewModel
        {
            get => _calendarViewModel;
            set
            {
                if (Equals(_calendarViewModel, value))
                {
                    return;
                }
                _calendarViewModel = value;
                OnPropertyChanged(nameof(CalendarViewModel));
            }
        }
    }
}
