/*
 * Backs a Syncfusion schedule of future lessons. SetLessonListAndSetScheduler loads every future
 * lesson from the lessons service and wraps each one in a LessonsListModel with a display title.
 * It then rebuilds AppointmentCollection from that list through the appointment creator. Each
 * appointment's Notes holds the lesson id as text: a week-view cell tap parses it to open the
 * lesson, and an appointment drop passes it with the drop time to the reschedule applier. The week
 * and month commands switch ScheduleView and swap which toggle button is visible. Errors go to the
 * error tracker, and only validation messages and a past-time warning reach the user as alerts.
 */
using Services.HelperClasses.InAppBillingHelpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using Services.Models;
using TheInstructor.DataServices.Domain;
using TheInstructor.Views;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class CalendarViewModel : BaseViewModel
    {
        private List<LessonsListModel> _studentLessonsList;
        private ICommand _scheduleCellTapped;
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly ILessonsServices _lessonsRepository = Factory.LessonsServices();
        private readonly ILessonValidator _lessonValidator = Factory.LessonValidator();
        private readonly ILessonChangedSmsSender _lessonChangedSmsSender = Factory.LessonChangedSmsSender();
        private readonly IRescheduleTimeApplyer _rescheduleTimeApplyer = Factory.RescheduleTimeApplyer();
        private readonly IScheduleAppointmentFromLessonCreator _scheduleAppointmentFromLessonCreator = Factory.ScheduleAppointmentFromLessonCreator();
        private ScheduleView _scheduleView;
        private ICommand _monthView;
        private ICommand _weekView;
        private ScheduleAppointmentCollection _appointmentCollection;
        private bool _monthButtonVisible;
        private bool _weekButtonVisible;

        /// <summary>
        /// Starts in week view with the month button shown, the same state ChangeToWeekView sets.
        /// Cell taps act only in week view.
        /// </summary>
        public CalendarViewModel()
        {
            ChangeToWeekViewCommand = new Command(ChangeToWeekView);
            ChangeToMonthViewCommand = new Command(ChangeToMonthView);
            AppointmentCollection = new ScheduleAppointmentCollection();
            ScheduleCellTapped = new Command<CellTappedEventArgs>(CellTapped);
            ScheduleView = ScheduleView.WeekView;
            WeekButtonVisible = false;
            MonthButtonVisible = true;
            _eventTracker.TrackEvent("CalendarViewModel");
        }

        public ScheduleView ScheduleView
        {
            get => _scheduleView;
            set
            {
                if (_scheduleView == value)
                {
                    return;
                }
                _scheduleView = value;
                OnPropertyChanged(nameof(ScheduleView));
            }
        }

        /// <summary>
        /// Rebuilds the moved lesson from the id in the appointment's Notes and the new drop time,
        /// then validates it. A null or empty validation message saves the lesson and sends the
        /// student a lesson-changed SMS; any other message is shown in an alert. In both cases the
        /// lesson list and appointments are then reloaded from the lessons service.
        /// </summary>
        public async void ChangeTimeOfAppointment(ScheduleAppointment appointment,
            AppointmentDropEventArgs e)
        {
            try
            {
                _eventTracker.TrackEvent("ChangeTimeOfAppointment");
                var newLesson = await _rescheduleTimeApplyer.ApplyRescheduleTimesToOldAppointment(appointment.Notes,
                    e.DropTime);
                var errorMessage = await _lessonValidator.ValidationErrorMessage(newLesson);
                if (string.IsNullOrEmpty(errorMessage))
                {
                    e.Cancel = false;
                    await _lessonsRepository.Save(newLesson);
                    await _lessonChangedSmsSender.SendLessonChangedSMSToStudent(newLesson);
                }
                else
                {
                    e.Cancel = true;
                    await Application.Current.MainPage.DisplayAlert("Lesson not created", errorMessage, "OK");
                }
                await SetLessonListAndSetScheduler();
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
        }

        public void Schedule_AppointmentDrop(object sender, AppointmentDropEventArgs e)
        {
            try
            {
                _eventTracker.TrackEvent("Schedule_AppointmentDrop");
                // The as cast yields null when the dropped item is not a ScheduleAppointment.
                var appointment = e.Appointment as ScheduleAppointment;
                ChangeTimeOfAppointment(appointment, e);
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
        }

        public ScheduleAppointmentCollection AppointmentCollection
        {
            get => _appointmentCollection;
            set
            {
                if (Equals(_appointmentCollection, value))
                {
                    return;
                }
                _appointmentCollection = value;
                OnPropertyChanged(nameof(AppointmentCollection));
            }
        }

        public List<LessonsListModel> StudentLessonsList
        {
            get => _studentLessonsList;
            set
            {
                if (Equals(_studentLessonsList, value))
                {
                    return;
                }
                _studentLessonsList = value;
                OnPropertyChanged(nameof(StudentLessonsList));
            }
        }

        public ICommand ScheduleCellTapped
        {
            get => _scheduleCellTapped;
            set
            {
                if (Equals(_scheduleCellTapped, value))
                {
                    return;
                }
                _scheduleCellTapped = value;
                OnPropertyChanged(nameof(ScheduleCellTapped));
            }
        }

        public bool MonthButtonVisible
        {
            get => _monthButtonVisible;
            set
            {
                if (_monthButtonVisible == value)
                {
                    return;
                }
                _monthButtonVisible = value;
                OnPropertyChanged(nameof(MonthButtonVisible));
            }
        }

        public bool WeekButtonVisible
        {
            get => _weekButtonVisible;
            set
            {
                if (_weekButtonVisible == value)
                {
                    return;
                }
                _weekButtonVisible = value;
                OnPropertyChanged(nameof(WeekButtonVisible));
            }
        }

        public ICommand MonthView
        {
            get => _monthView;
            set
            {
                if (Equals(_monthView, value))
                {
                    return;
                }
                _monthView = value;
                OnPropertyChanged(nameof(MonthView));
            }
        }

        public ICommand WeekView
        {
            get => _weekView;
            set
            {
                if (Equals(_weekView, value))
                {
                    return;
                }
                _weekView = value;
                OnPropertyChanged(nameof(WeekView));
            }
        }

        public ICommand ChangeToMonthViewCommand { get; }
        public ICommand ChangeToWeekViewCommand { get; }

        /// <summary>
        /// The visible toggle is always the one for the other view: in week view only the month
        /// button shows, and in month view only the week button shows.
        /// </summary>
        public void ChangeToWeekView()
        {
            _eventTracker.TrackEvent("ChangeToWeekView");
            ScheduleView = ScheduleView.WeekView;
            WeekButtonVisible = false;
            MonthButtonVisible = true;
        }

        public void ChangeToMonthView()
        {
            _eventTracker.TrackEvent("ChangeToMonthView");
            ScheduleView = ScheduleView.MonthView;
            WeekButtonVisible = true;
            MonthButtonVisible = false;
        }

        /// <summary>
        /// Taps in month view are ignored. A tap on an empty cell starts a new lesson at that time,
        /// and a tap on an appointment opens its stored lesson.
        /// </summary>
        private async void CellTapped(CellTappedEventArgs args)
        {
            if (ScheduleView != ScheduleView.WeekView)
            {
                return;
            }
            if (args.Appointment == null)
            {
                await NavigateToCreateNewLesson(args);
                return;
            }
            await NavigateToExistingLesson(args);
        }

        private async Task NavigateToExistingLesson(CellTappedEventArgs args)
        {
            try
            {
                _eventTracker.TrackEvent("NavigateToExistingLesson");
                var appointment = args.Appointment as ScheduleAppointment;
                var notes = appointment.Notes;
                // Notes must hold the lesson id as plain integer text. Anything else makes
                // int.Parse throw, and the catch sends that to the error tracker without
                // navigating.
                var parsedId = int.Parse(notes);
                var lesson = await _lessonsRepository.Get(parsedId);
                // When Get returns null, the user stays on the schedule with no message.
                if (lesson != null)
                {
                    var newPage = new CreateLessonPage(lesson);
                    await Application.Current.MainPage.Navigation.PushAsync(newPage);
                }
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
        }

        private async Task NavigateToCreateNewLesson(CellTappedEventArgs args)
        {
            try
            {
                _eventTracker.TrackEvent("NavigateToCreateNewLesson");
                var startTime = args.Datetime;
                // New lessons default to one hour, so a tap on the 14:00 cell proposes 14:00 to
                // 15:00.
                var endTime = startTime.AddHours(1);
                // Building each time from Ticks keeps the date and time but gives a DateTime whose
                // Kind is Unspecified.
                var lesson = new LessonDataModel
                {
                    StartDateTime = new DateTime(startTime.Ticks),
                    EndDateTime = new DateTime(endTime.Ticks)
                };
                // The start is compared with the local DateTime.Now, so any cell earlier than the
                // current moment, even one today, is rejected before the create page opens.
                if (lesson.StartDateTime < DateTime.Now)
                {
                    await Application.Current.MainPage.DisplayAlert("Try Again", "Lesson cannot be created in the past", "OK");
                    return;
                }
                var newPage = new CreateLessonPage(lesson);
                await Application.Current.MainPage.Navigation.PushAsync(newPage);
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
        }

        public async Task CreateAppointmentsInScheduler()
        {
            try
            {
                _eventTracker.TrackEvent("CreateAppointmentsInScheduler");
                var lessonInstances = StudentLessonsList;
                // The collection is cleared and refilled in place, so the instance bound to the
                // schedule stays the same. If StudentLessonsList is still null, the loop throws
                // after the clear and the schedule is left empty.
                AppointmentCollection.Clear();
                foreach (var lessonInstance in lessonInstances)
                {
                    var appointment = _scheduleAppointmentFromLessonCreator.ScheduleAppointment(lessonInstance);
                    AppointmentCollection.Add(appointment);
                }
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
        }

        /// <summary>
        /// The order matters: appointments are built from StudentLessonsList, so the list must be
        /// loaded first.
        /// </summary>
        public async Task SetLessonListAndSetScheduler()
        {
            await SetLessonsList();
            await CreateAppointmentsInScheduler();
        }

        private async Task SetLessonsList()
        {
            // Because this starts as an empty list, a failed service call still assigns an empty
            // StudentLessonsList. The schedule is then cleared rather than left showing older
            // lessons.
            List<LessonDataModel> allUpcomingLessonEventsForAllStudents = new List<LessonDataModel>();
            try
            {
                _eventTracker.TrackEvent("SetLessonsList");
                allUpcomingLessonEventsForAllStudents = await _lessonsRepository.GetAllFutureLessonsForAllStudents();
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
            StudentLessonsList = GetLessonsListModels(allUpcomingLessonEventsForAllStudents);
        }

        /// <summary>
        /// Each title is the student name followed by the start time, formatted as
        /// day/month/four-digit year and 12-hour time with an AM/PM marker. If the loop fails
        /// partway, the models built so far are still returned.
        /// </summary>
        private List<LessonsListModel> GetLessonsListModels(List<LessonDataModel> lessonsList)
        {
            var result = new List<LessonsListModel>();
            try
            {
                foreach (var lessonInstance in lessonsList)
                {
                    var lessonsListModel = new LessonsListModel
                    {
                        Lesson = lessonInstance,
                        Title = $"{lessonInstance.StudentName} {lessonInstance.StartDateTime:dd/MM/yyyy h:mm tt}"
                    };
                    result.Add(lessonsListModel);
                }
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
            return result;
        }
    }
}
