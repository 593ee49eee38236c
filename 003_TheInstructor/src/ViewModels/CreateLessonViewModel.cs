/*
 * Backs the page that creates or edits one lesson. The constructor wires the commands and then
 * starts two async void loads: one fills the student list and the other fills the default price
 * and duration. It returns before either load finishes. StartDate and Price read and write
 * straight through to Lesson, while StartTime, the duration pickers and PriceString are held here
 * until SaveLesson. SaveLesson checks the price text, confirms a zero price, requires a student,
 * passes the values with Lesson to the mapper, and then validates and saves. After saving it sends
 * the booked SMS. Delete removes a stored lesson and sends a cancellation SMS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Services;
using Services.HelperClasses;
using Services.HelperClasses.CreateLessonHelpers;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;
using TheInstructor.Views;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class CreateLessonViewModel : BaseViewModel
    {
        private string _selectedHoursOption;
        private string _selectedMinutesOption;
        private string _searchText;

        private Command _cancelCommand;

        private ICommand _addPriceAmount;
        private ICommand _saveCommand;
        private ICommand _resetPriceCommand;


        private TimeSpan _startTime;
        private TimeSpan _endTime;

        private LessonDataModel _lesson;
        private string _priceString;
        private List<ClientDataModel> _students;
        private bool _searchVisible;

        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly ILessonsServices _lessonsService = Factory.LessonsServices();
        private readonly IClientsServices _clientsService = Factory.ClientsServices();
        private readonly ILessonValidator _lessonValidator = Factory.LessonValidator();
        private readonly IClientSearchFilterSingleItemReturn _clientSearchFilter = Factory.ClientSearchFilterSingleItemReturn();
        private ClientDataModel _selectedStudent;
        private readonly ILessonCancellationSmsSender _lessonCancellationSmsSender = Factory.LessonCancellationSmsSender();
        private readonly ILessonBookedSmsSender _lessonBookedSmsSender = Factory.LessonBookedSmsSender();
        private readonly ILessonValuesMapper _lessonValuesMapper = Factory.LessonValuesMapper();
        private IPriceCalculator _priceCalculator = Factory.PriceCalculator();
        private ILessonTimesFunctions _lessonTimesFunctions = Factory.LessonTimesFunctions();

        /// <summary>
        /// Lesson must be assigned first because every later step reads it. SetStudentsList and
        /// AssignPriceForLesson are async void, so their results reach the view later through
        /// property-change notifications. The duration set here from the given lesson can later be
        /// overwritten by AssignPriceForLesson.
        /// </summary>
        public CreateLessonViewModel(LessonDataModel lesson)
        {
            Lesson = lesson;
            CancelCommand = new Command(OnCancel);
            SaveCommand = new Command(Save);
            ResetPriceCommand = new Command(ResetPrice);
            DeleteCommand = new Command(Delete);
            SetStudentsList();
            AddPriceAmount = new Command<string>(AddPriceAmountCommand);
            StartTime = lesson.StartDateTime.TimeOfDay;
            AssignSelectedHoursAndMinuteOptions(lesson);
            AssignPriceForLesson();
        }

        /// <summary>
        /// The new TimeSpan(long) constructor takes the duration as ticks. Only the Hours and
        /// Minutes parts are kept, so whole days are dropped. For example, 90 minutes gives "1" and
        /// "30".
        /// </summary>
        private void AssignSelectedHoursAndMinuteOptions(LessonDataModel lesson)
        {
            var duration = _lessonTimesFunctions.LessonDuration(lesson);

            var durationTimeSpan = new TimeSpan(duration);
            var selectedHours = durationTimeSpan.Hours;
            var selectedMinutes = durationTimeSpan.Minutes;
            
            SelectedHoursOption = selectedHours.ToString();
            SelectedMinutesOption = selectedMinutes.ToString();
        }

        /// <summary>
        /// Only a new lesson (Id 0) gets defaults. It copies the price, and possibly the duration,
        /// from the student's future lesson with the highest Id. If that student has no future
        /// lessons, it uses the lesson returned by GetLastLesson. An existing lesson keeps its own
        /// price.
        /// </summary>
        private async void AssignPriceForLesson()
        {
            try
            {
                if (Lesson.Id == 0)
                {
                    _eventTracker.TrackEvent("AssignPriceForLesson");
                    var futureLessonsForStudent = await _lessonsService.GetFutureLessonsByStudentId(Lesson.StudentId);

                    LessonDataModel lessonForDefault;
                    if (futureLessonsForStudent.Any())
                    {
                        lessonForDefault = futureLessonsForStudent.OrderBy(x => x.Id).LastOrDefault();
                    }
                    else
                    {
                        lessonForDefault = await _lessonsService.GetLastLesson();
                    }

                    // When no default lesson is found, the price falls back to 0.
                    Price = lessonForDefault?.Price ?? 0;
                    // The duration is copied only from a default lesson that has an Id, so a null
                    // or unsaved result leaves the constructor's duration in place.
                    if (lessonForDefault != null && lessonForDefault.Id != 0)
                    {
                        AssignSelectedHoursAndMinuteOptions(lessonForDefault); 
                    }
                }
                else
                {
                    Price = Lesson.Price;

                }

                // The "F" format uses the culture's default number of decimal digits. Where that
                // is two, 25 shows as "25.00".
                PriceString = Price.ToString("F");
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        /// <summary>
        /// Each read builds a new list of hour choices from 0 to 10.
        /// </summary>
        public List<string> HoursOptions => new List<string>()
        {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
        };

        public string SelectedHoursOption
        {
            get => _selectedHoursOption;
            set
            {
                if (string.Equals(_selectedHoursOption, value, StringComparison.Ordinal)) return;
                _selectedHoursOption = value;
                OnPropertyChanged(nameof(SelectedHoursOption));
            }
        }

        /// <summary>
        /// Minutes are offered only in quarter-hour steps.
        /// </summary>
        public List<string> MinutesOptions => new List<string>()
        {
            "0",
            "15",
            "30",
            "45",
        };

        public string SelectedMinutesOption
        {
            get => _selectedMinutesOption;
            set
            {
                if (string.Equals(_selectedMinutesOption, value, StringComparison.Ordinal)) return;
                _selectedMinutesOption = value;
                OnPropertyChanged(nameof(SelectedMinutesOption));
            }
        }

        public Command CancelCommand
        {
            get => _cancelCommand;
            set
            {
                if (Equals(_cancelCommand, value)) return;
                _cancelCommand = value;
                OnPropertyChanged(nameof(CancelCommand));
            }
        }

        public ICommand AddPriceAmount
        {
            get => _addPriceAmount;
            set
            {
                if (Equals(_addPriceAmount, value)) return;
                _addPriceAmount = value;
                OnPropertyChanged(nameof(AddPriceAmount));
            }
        }

        public ICommand SaveCommand
        {
            get => _saveCommand;
            set
            {
                if (Equals(_saveCommand, value)) return;
                _saveCommand = value;
                OnPropertyChanged(nameof(SaveCommand));
            }
        }

        public ICommand ResetPriceCommand
        {
            get => _resetPriceCommand;
            set
            {
                if (Equals(_resetPriceCommand, value)) return;
                _resetPriceCommand = value;
                OnPropertyChanged(nameof(ResetPriceCommand));
            }
        }

        /// <summary>
        /// The date part is stored straight on the lesson, which keeps its stored time of day until
        /// the time chosen in StartTime is merged in when the lesson is saved.
        /// </summary>
        public DateTime StartDate
        {
            get => Lesson.StartDateTime;
            set
            {
                if (DateTime.Equals(StartDate, value)) return;
                // Only the date part of the new value is taken, and the lesson's current time of
                // day is kept. Picking another day therefore leaves a 14:30 start at 14:30 until
                // StartTime is applied on save.
                Lesson.StartDateTime = value.Date + Lesson.StartDateTime.TimeOfDay;
                OnPropertyChanged(nameof(StartDate));
            }
        }

        public TimeSpan StartTime
        {
            get => _startTime;
            set
            {
                if (TimeSpan.Equals(_startTime, value)) return;
                _startTime = value;
                OnPropertyChanged(nameof(StartTime));
            }
        }

        public TimeSpan EndTime
        {
            get => _endTime;
            set
            {
                if (TimeSpan.Equals(_endTime, value)) return;
                _endTime = value;
                OnPropertyChanged(nameof(EndTime));
            }
        }

        public ClientDataModel SelectedStudent
        {
            get => _selectedStudent;
            set
            {
                if (Equals(_selectedStudent, value)) return;
                _selectedStudent = value;
                OnPropertyChanged(nameof(SelectedStudent));
            }
        }

        /// <summary>
        /// The setter also raises notifications for StartDate, Price and the Id-based texts,
        /// because they read through Lesson and would otherwise show stale values.
        /// </summary>
        public LessonDataModel Lesson
        {
            get => _lesson;
            set
            {
                if (Equals(_lesson, value)) return;
                _lesson = value;
                OnPropertyChanged(nameof(StartDate));
                OnPropertyChanged(nameof(Price));
                OnPropertyChanged(nameof(SaveOrUpdateText));
                OnPropertyChanged(nameof(SaveOrUpdateTitle));
                OnPropertyChanged(nameof(DeleteVisible));
                OnPropertyChanged(nameof(Lesson));

            }
        }

        public double Price
        {
            // The getter rounds to two places. The setter compares against this rounded value, so
            // a stored 10.004 is not replaced by an incoming 10.0.
            get => Math.Round(Lesson.Price, 2);
            set
            {
                if (Price == value) return;
                Lesson.Price = value;
                OnPropertyChanged(nameof(Price));
            }
        }

        /// <summary>
        /// The price as shown and edited in the view. At save time this text, not Price, is parsed
        /// and checked.
        /// </summary>
        public string PriceString
        {
            get => _priceString;
            set
            {
                if (string.Equals(_priceString, value, StringComparison.Ordinal)) return;
                _priceString = value;
                OnPropertyChanged(nameof(PriceString));
            }
        }

        public List<ClientDataModel> Students
        {
            get => _students;
            set
            {
                if (Equals(_students, value)) return;
                _students = value;
                OnPropertyChanged(nameof(Students));
            }
        }

        public ICommand DeleteCommand { get; }

        /// <summary>
        /// Id 0 marks a lesson that has not been stored yet. That choice drives the button text,
        /// the title and whether Delete is shown.
        /// </summary>
        public string SaveOrUpdateText => Lesson.Id == 0 ? "Save" : "Update";
        public string SaveOrUpdateTitle => Lesson.Id == 0 ? "Add Lesson" : "Edit Lesson";
        public bool DeleteVisible => Lesson.Id != 0;
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (string.Equals(_searchText, value, StringComparison.Ordinal)) return;
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                // Every text change immediately tries to pick a matching student.
                FilterStudentsList(value);
            }
        }

        private void FilterStudentsList(string value)
        {
            try
            {
                // An empty search, or one with no match, leaves the current SelectedStudent
                // unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    var filteredStudent = _clientSearchFilter.FilterListByFirstNameFromSearchCriteriaReturnSingleItem(value, Students);
                    
                    if (filteredStudent != null)
                    {
                        SelectedStudent = filteredStudent;
                    }
                }
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        public bool SearchVisible
        {
            get => _searchVisible;
            set
            {
                if (_searchVisible == value) return;
                _searchVisible = value;
                OnPropertyChanged(nameof(SearchVisible));
            }
        }
        
        /// <summary>
        /// The price calculator combines the tapped amount with the current price text. The text is
        /// then rebuilt from the rounded Price, so it stays in the "F" form.
        /// </summary>
        private void AddPriceAmountCommand(string amount)
        {
            try
            {
                var currentValue = _priceCalculator.NewValue(amount, PriceString);
                Price = currentValue;
        
                PriceString = Price.ToString("F");
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

        }



        /// <summary>
        /// There are three outcomes. A lesson that already has a student shows only that student,
        /// with search hidden. Otherwise all not-passed clients are listed and search is shown. If
        /// that list is empty, an alert is shown and the clients page is opened.
        /// </summary>
        public async void SetStudentsList()
        {
            try
            {
                _eventTracker.TrackEvent("SetStudentsList");
                
                if (Lesson.StudentId != 0)
                {
                    await FilterStudentListToOnlyHaveThisStudent();
                    SearchVisible = false;
                    return;
                }

                await AssignFullListOfStudents();

                if (Students.Any())
                {
                    SearchVisible = true;
                    return;
                }

                _eventTracker.TrackEvent("NoStudentsListedWarningOnCreateLesson");
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("No Students", "You have no students to choose from, please add or import to continue", "Ok");
                 var newPage = new ClientsPage();
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(newPage);
                

            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        private async Task AssignFullListOfStudents()
        {
            try
            {
                _eventTracker.TrackEvent("AssignFullListOfStudents");
                // Clients are sorted by first name before being shown.
                List<ClientDataModel> clients = await _clientsService.GetNotPassedClients();
                Students = clients.OrderBy(x => x.FirstName).ToList();
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

        }

        /// <summary>
        /// A one-item list keeps the picker limited to the lesson's own student, and that student
        /// is selected straight away.
        /// </summary>
        private async Task FilterStudentListToOnlyHaveThisStudent()
        {
            try
            {
                var studentModel = await _clientsService.GetById(Lesson.StudentId);
                Students = new List<ClientDataModel>() {studentModel};
                SelectedStudent = studentModel;
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        /// <summary>
        /// The page is closed only when SaveLesson reports success, so on a failed check the user
        /// stays on the form.
        /// </summary>
        public async void Save()
        {
            try
            {
                _eventTracker.TrackEvent("SaveLesson");
                
                if (await SaveLesson())
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                }
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        public void ResetPrice()
        {
            try
            {
                Price = 0;
                // Resets the text to "0" rather than the "F" form.
                PriceString = "0";
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        /// <summary>
        /// Returns true only when the lesson was validated and saved. Every rejected path shows an
        /// alert, or gets a No answer at the zero-price prompt, and returns false.
        /// </summary>
        public async Task<bool> SaveLesson()
        {
            try
            {
                // The text is checked first so that double.Parse below receives text that TryParse
                // has already accepted.
                if (await IsValidDoubleAsync(PriceString))
                {
                    var price = double.Parse(PriceString);
                    Price = price;

                    // A zero price is allowed, but only after the user confirms it.
                    if (Price == 0)
                    {
                        var answerForZeroPrice =  await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Zero Price Alert", "Zero price has been entered. Are you sure you want to continue?", "Yes", "No");

                        if (!answerForZeroPrice)
                        {
                            return false;
                        }
                    }
                    
                    if (SelectedStudent != null)
                    {
                       
                        var hours = int.Parse(SelectedHoursOption);
                        var minutes = int.Parse(SelectedMinutesOption);
                        // The picker strings become the duration. For example, "1" and "30" give
                        // 1:30:00.
                        var duration = new TimeSpan(hours, minutes, 0);

                        // The student, start time and duration are passed together with Lesson
                        // before validation, which reads Lesson.
                        await _lessonValuesMapper.AssignLessonToSaveWithValues(SelectedStudent, StartTime, duration, Lesson);

                        if (await ValidateAndSave(SelectedStudent)) return true;
                    }
                    else
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Lesson not created", "Please select student", "OK");
                    }
                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Lesson not created", "Please enter a valid price amount", "OK");
                }
                return false;

            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
                return false;
            }
        }

        private async Task<bool> ValidateAndSave(ClientDataModel student)
        {
            try
            {
                // A null or empty message means the lesson passed validation.
                var message = await _lessonValidator.ValidationErrorMessage(Lesson);
                if (string.IsNullOrEmpty(message))
                {
                    await _lessonsService.Save(Lesson);
                    // The booked SMS is sent only after the save, and its call is not awaited.
                    _lessonBookedSmsSender.SendStudentSMS(student, Lesson);
                    return true;

                }

                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Lesson not created", message, "OK");
                return false;
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
                return false;
            }
        }


        /// <summary>
        /// DeleteLessonAsync is async void and is not awaited. It pops this page only after a
        /// confirmed delete.
        /// </summary>
        private void Delete()
        {
            _eventTracker.TrackEvent("DeleteLesson");
            DeleteLessonAsync();
        }

        internal async void DeleteLessonAsync()
        {
            try
            {
                // A lesson without an Id has nothing stored to delete.
                if (Lesson.Id == 0) return;

                var deleteLesson = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Delete Lesson", "Are you sure you want to delete this lesson?", "Yes", "Cancel");

                if (!deleteLesson) return;
                
                await _lessonsService.DeleteItemById(Lesson.Id);
                
                // The student is looked up from the StudentId still on the in-memory Lesson after
                // the stored row is deleted, so the cancellation SMS can be addressed.
                var studentModel = await _clientsService.GetById(Lesson.StudentId);
                _lessonCancellationSmsSender.SendStudentCancellationSMS(studentModel, Lesson);

                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        private async void OnCancel()
        {
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// Accepts text that parses as a double with at most two decimal places. The fractional
        /// part is converted to decimal, and its scale is read from bits 16 to 23 of the flags
        /// word, which is byte 2 on little-endian platforms. For example, "12.5" gives a fractional
        /// part of 0.5 with scale 1 and passes, while "12.345" gives scale 3 and fails.
        /// </summary>
        private async Task<bool> IsValidDoubleAsync(string value)
        {
            try
            {
                // TryParse uses the current culture's number format. Text it cannot read falls
                // through to false.
                if (double.TryParse(value, out var answer))
                {

                    // Converting the double to decimal drops trailing zeros, so "10.00" counts as
                    // zero places. A value too large for decimal throws, which is caught below and
                    // ends in false.
                    decimal fractional = (decimal)answer - Math.Truncate((decimal)answer);

                    var bits = decimal.GetBits(fractional);

                    var flags = bits[3];

                    var bytes = BitConverter.GetBytes(flags);
                    var decimalPlaces = bytes[2];

                    
                    return await Task.Run(() => decimalPlaces <= 2);
                }
             
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);

            }

            return false;
        }

    }
}
