/*
 * Builds a tabbed page whose child tabs share one view model, hooks the calendars tab's
 * appointment drag-and-drop to it, and refreshes lesson data on every appearance.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Services;
using Syncfusion.SfSchedule.XForms;
using TheInstructor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarTabbedPage : TabbedPage
    {
        private CalendarTabbedPageViewModel _viewModel;
        public CalendarTabbedPage()
        {
            InitializeComponent();

            _viewModel = new CalendarTabbedPageViewModel();

            BindingContext = _viewModel;

            // FirstOrDefault yields null when no CalendarsPage tab exists, so the drop handler is
            // attached only if that tab is present.
            CalendarsPage calendarsPage = Children.OfType<CalendarsPage>().FirstOrDefault();

            if (calendarsPage != null)
            {
                calendarsPage.Schedule.AppointmentDrop += _viewModel.CalendarViewModel.Schedule_AppointmentDrop;
            }
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await _viewModel.CalendarViewModel.SetLessonListAndSetScheduler();
            // Runs after the scheduler load finishes, on a thread-pool thread.
            await Task.Run(() => _viewModel.UpcomingJobsViewModel.LoadLessons());

        }
    }

}
