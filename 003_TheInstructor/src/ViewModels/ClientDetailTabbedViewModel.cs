/*
 * Backs a tabbed detail screen for one client. The constructor wires the commands and builds the
 * stats, notes and performance child view models from the passed-in client. LoadDefaults later
 * refetches the client, fills each child view model and loads the client's lessons. The commands
 * push lesson or client pages onto the main page's navigation stack, or confirm, delete the client
 * and pop back. Each handler is async void and catches exceptions into the error tracker, and
 * IsBusy keeps lesson loads from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Services;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;
using TheInstructor.Views;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class ClientDetailTabbedViewModel : BaseViewModel
    {
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly IClientsServices _clientsServices = Factory.ClientsServices();
        private readonly ILessonsServices _lessonServices = Factory.LessonsServices();
        public readonly IClientDeleter _clientDeleter = Factory.ClientDeleter();
        private StudentStatsViewModel _studentStatsVm;
        private ClientPerformancePageViewModel _performanceVm;
        private ICommand _addLessonCommand;
        private ClientDataModel _selectedClient;
        private List<LessonDataModel> _lessons;

        public ClientDetailTabbedViewModel(ClientDataModel model)
        {
            // Starts with an empty list so bindings see no lessons rather than null until
            // LoadLessons finishes.
            Lessons = new List<LessonDataModel>();

            // Setting SelectedClient here also raises IsPassedVisible, which reads the client's
            // Id.
            SelectedClient = model;
            LoadLessonsCommand = new Command(LoadLessons);
            DeleteClientItemCommand = new Command(DeleteItem);
            EditClientItemCommand = new Command(EditItem);
            AddLessonCommand = new Command(AddNewLesson);
            LessonItemTapped = new Command<LessonDataModel>(LoadLesson);

            // The child view models take the id or model given here, so a later replacement of
            // SelectedClient in LoadDefaults does not reach them.
            PerformanceVm = new ClientPerformancePageViewModel(model.Id);
            NotesVm = new NotesViewModel(model.Id);
            StudentStatsVm = new StudentStatsViewModel(model);
        }

        public StudentStatsViewModel StudentStatsVm
        {
            get => _studentStatsVm;
            set
            {
                if (Equals(_studentStatsVm, value)) return;
                _studentStatsVm = value;
                OnPropertyChanged(nameof(StudentStatsVm));
            }
        }

        public ClientPerformancePageViewModel PerformanceVm
        {
            get => _performanceVm;
            set
            {
                if (Equals(_performanceVm, value)) return;
                _performanceVm = value;
                OnPropertyChanged(nameof(PerformanceVm));
            }
        }

        private async void LoadLesson(LessonDataModel lesson)
        {
            try
            {
                // Only lessons whose end time has already passed are blocked, so a lesson that has
                // started but not yet ended can still be opened.
                if (lesson.EndDateTime < DateTime.Now)
                {
                    await Application.Current.MainPage.DisplayAlert("Warning", "Cannot modify lessons in the past",
                        "Ok");
                    return;
                }

                _eventTracker.TrackEvent("LoadLesson");
                await Application.Current.MainPage.Navigation.PushAsync(new CreateLessonPage(lesson));
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }
        }

        private async void AddNewLesson()
        {
            try
            {
                _eventTracker.TrackEvent("AddNewLesson");
                // A new lesson starts one hour from now and lasts one hour: opened at 14:05, it
                // runs from 15:05 to 16:05.
                await Application.Current.MainPage.Navigation.PushAsync(
                    new CreateLessonPage(new LessonDataModel
                    {
                        StudentId = SelectedClient.Id,
                        StartDateTime = DateTime.Now.AddHours(1),
                        EndDateTime = DateTime.Now.AddHours(2)
                    }));
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }
        }

        private async void LoadLessons()
        {
            try
            {
                _eventTracker.TrackEvent("LoadLessons");
                // The event is tracked before this check, so a call skipped because a load is
                // running is still recorded.
                if (IsBusy)
                    return;
                IsBusy = true;
                var lessons = await _lessonServices.GetAllLessonsByStudentId(SelectedClient.Id);
                // Sorted by start time, newest first.
                Lessons = lessons.OrderByDescending(x => x.StartDateTime).ToList();
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }

            // Runs after the catch as well, so a failed load still clears the flag. The early
            // return inside the try skips this line and leaves the running load's flag alone.
            IsBusy = false;
        }

        public ICommand AddLessonCommand
        {
            get => _addLessonCommand;
            set
            {
                if (Equals(_addLessonCommand, value)) return;
                _addLessonCommand = value;
                OnPropertyChanged(nameof(AddLessonCommand));
            }
        }

        public ClientDataModel SelectedClient
        {
            get => _selectedClient;
            set
            {
                if (Equals(_selectedClient, value)) return;
                _selectedClient = value;
                OnPropertyChanged(nameof(IsPassedVisible));
                OnPropertyChanged(nameof(SelectedClient));
            }
        }

        public ICommand DeleteClientItemCommand { get; }

        public ICommand EditClientItemCommand { get; }

        public List<LessonDataModel> Lessons
        {
            get => _lessons;
            set
            {
                if (Equals(_lessons, value)) return;
                _lessons = value;
                OnPropertyChanged(nameof(Lessons));
            }
        }

        public ICommand LessonItemTapped { get; }
        public NotesViewModel NotesVm { get; }
        public ICommand LoadLessonsCommand { get; }

        /// <summary>
        /// An Id of zero is treated as a client with no stored record.
        /// </summary>
        public bool IsPassedVisible => SelectedClient.Id != 0;

        public async void LoadDefaults(int studentId)
        {
            try
            {
                _eventTracker.TrackEvent("LoadDefaults");
                // A client is refetched only when it has a nonzero Id. A null result keeps the
                // current model.
                if (SelectedClient.Id != 0)
                {
                    var client = await _clientsServices.GetById(SelectedClient.Id);
                    if (client != null) SelectedClient = client;
                }

                // Stats are set first, then the notes and performance defaults are awaited in turn
                // before the lessons load.
                StudentStatsVm.SetStats();
                await NotesVm.SetDefaults();
                await PerformanceVm.SetDefaults();
                // LoadLessons is async void, so LoadDefaults does not wait for it. Its failures
                // are tracked inside LoadLessons itself.
                LoadLessons();
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }
        }

        private async void EditItem()
        {
            try
            {
                _eventTracker.TrackEvent("ClientNavigateTo:EditItem");
                await Application.Current.MainPage.Navigation.PushAsync(new EditClientPage(SelectedClient));
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }
        }

        private async void DeleteItem()
        {
            try
            {
                _eventTracker.TrackEvent("ClientNavigateTo:DeleteItem");
                var result = await Application.Current.MainPage.DisplayAlert("Warning",
                    "Are you sure you want to delete this Student? This action cannot be undone and all data for this user will be deleted",
                    "Yes", "Cancel");
                // Cancel leaves the client and the page as they are.
                if (!result) return;
                await _clientDeleter.DeleteStudent(SelectedClient.Id);
                // The page is popped only after the delete completes. If DeleteStudent throws, the
                // page stays open and the error is tracked.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }
        }
    }
}
