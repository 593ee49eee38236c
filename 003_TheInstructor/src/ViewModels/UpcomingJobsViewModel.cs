/*
 * Backs the upcoming-lessons page: LoadLessons fetches lessons starting within the next 24 hours,
 * sorts them by start time, then sets a heading message and, from the client count, an instruction
 * text and the add-lesson button. The commands send an SMS reminder for a tapped lesson, open a
 * lesson for editing, start a new lesson, or open the client import page. IsBusy from
 * BaseViewModel marks the fetch, and errors are tracked rather than thrown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;
using TheInstructor.Views;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class UpcomingJobsViewModel : BaseViewModel
    {
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly ILessonsServices _lessonServices = Factory.LessonsServices();
        private readonly IClientsServices _clientsServices = Factory.ClientsServices();
        private readonly ISmsLessonReminderSender _smsLessonReminderSender = Factory.SmsLessonReminderSender();

        private List<LessonDataModel> _lessons;

        public List<LessonDataModel> Lessons
        {
            get => _lessons;
            set
            {
                if (Equals(_lessons, value))
                    return;
                
                _lessons = value;
                OnPropertyChanged();
            }
        }

        public ICommand LessonItemTapped { get; }
        public ICommand LoadLessonsCommand { get; }
        public ICommand LessonOpenTapped { get; }
        public ICommand ImportStudentsCommand { get; }
        public ICommand AddLessonCommand { get; }

        /// <summary>
        /// Starts true so the add button shows until the client count has been read.
        /// </summary>
        private bool _showAddLessonButton = true;
        
        public UpcomingJobsViewModel()
        {
            // Starts with an empty list so LoadLessons can call Clear before the first fetch.
            Lessons = new List<LessonDataModel>();
            LessonItemTapped = new Command<LessonDataModel>(SendStudentSmsReminder);
            LoadLessonsCommand = new Command(LoadLessons);
            LessonOpenTapped = new Command<LessonDataModel>(OpenLesson);
            ImportStudentsCommand = new Command(ImportStudentsClick);
            AddLessonCommand = new Command(AddLessonClick);
        }

        private async void ImportStudentsClick()
        {
            var page = new ImportClientsPage();
            await Application.Current.MainPage.Navigation.PushAsync(page);
        }

        private async void AddLessonClick()
        {
            // A new lesson defaults to one hour long, starting an hour from now: opened at 14:00
            // it runs from 15:00 to 16:00.
            var page = new CreateLessonPage(new LessonDataModel()
            {
                StartDateTime = System.DateTime.Now.AddHours(1),
                EndDateTime = System.DateTime.Now.AddHours(2)
            });
            await Application.Current.MainPage.Navigation.PushAsync(page);
        }

        private async void OpenLesson(LessonDataModel lesson)
        {
            var lessonPage = new CreateLessonPage(lesson);
            await Application.Current.MainPage.Navigation.PushAsync(lessonPage);
        }

        /// <summary>
        /// Looks the student up by the lesson's StudentId before sending; a failed lookup or send
        /// is tracked, not shown to the user.
        /// </summary>
        private async void SendStudentSmsReminder(LessonDataModel lesson)
        {
            try
            {
                _eventTracker.TrackEvent("SendStudentSmsReminder");
                var studentId = lesson.StudentId;
                var student = await _clientsServices.GetById(studentId);
                _smsLessonReminderSender.SendStudentSmsReminder(lesson, student);
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }
        /// <summary>
        /// Async void, run by LoadLessonsCommand or called directly; IsBusy is reset after the try,
        /// so it returns to false after a failure too.
        /// </summary>
        public async void LoadLessons()
        {
            IsBusy = true;

            try
            {
                _eventTracker.TrackEvent("LoadLessons");
                Lessons.Clear();
                var allLessons = await _lessonServices.GetAllLessonsInNextHours(24);
                // ToList makes a new list, so the setter sees a different reference and notifies
                // the view.
                Lessons = allLessons.OrderBy(x => x.StartDateTime).ToList();
                SetDisplayMessage();
                // Not awaited, so the instructions and button may update after IsBusy has already
                // gone back to false.
                SetDisplayInstructions();
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);
            }

            IsBusy = false;
        }

        private void SetDisplayMessage()
        {
            try
            {
                // An empty list after a fetch selects the no-lessons message.
                if (Lessons.Any())
                {
                    DisplayMessage = "Lessons in next 24 hours";
                    return;
                }

                DisplayMessage = "You have no lessons in next 24 hours";
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }
        
        private async void SetDisplayInstructions()
        {
            try
            {
                var noStudents = await HaveNoClients();
                // With no clients the instruction text appears and the add button hides; otherwise
                // the text is empty, which turns DisplayInstructionVisible false, and the button
                // shows.
                DisplayInstructions = noStudents ? "Please go to the students section to add or import your students" : "";
                ShowAddLessonButton = !noStudents;
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        /// <summary>
        /// Returns true only for a count of 0 or less; if the count cannot be read it returns
        /// false, so the page shows the add button and no instructions.
        /// </summary>
        private async Task<bool> HaveNoClients()
        {
            var noClients = false;
            try
            {
                var count = await _clientsServices.GetClientCount();
                noClients = (count <= 0);
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return noClients;
        }

        private string _displayMessage;
        public string DisplayMessage
        {
            get => _displayMessage;
            set
            {
                if (string.Equals(_displayMessage, value, System.StringComparison.Ordinal))
                    return;

                _displayMessage = value;
                OnPropertyChanged();
            }
        }

        public bool ShowAddLessonButton
        {
            get => _showAddLessonButton;
            set
            {
                if (_showAddLessonButton == value)
                    return;

                _showAddLessonButton = value;
                OnPropertyChanged();
            }
        }

        private string _displayInstructions;

        public string DisplayInstructions
        {
            get => _displayInstructions;
            set
            {
                if (string.Equals(_displayInstructions, value, System.StringComparison.Ordinal))
                    return;

                _displayInstructions = value;
                // DisplayInstructionVisible has no setter of its own, so it is announced here
                // whenever the text changes; both names read the already updated field.
                OnPropertyChanged(nameof(DisplayInstructionVisible));
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Null or empty instruction text means hidden.
        /// </summary>
        public bool DisplayInstructionVisible => !string.IsNullOrEmpty(DisplayInstructions);
    }
}
