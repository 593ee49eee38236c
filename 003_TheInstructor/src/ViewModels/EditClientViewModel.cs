/*
 * Loads one client record by id into bindable properties, lets the user edit its name, phone,
 * address and passed state, and writes it back through the clients service. The constructor starts
 * the load. It also wires SaveCommand so that any property change re-checks whether saving is
 * allowed. Saving either stores the client and goes back, or, when Passed is set and confirmed,
 * stamps PassDate, stores the client, removes that student's future lessons and then goes back.
 * Failures in the save steps are recorded by the error tracker and keep the page open.
 */
using System;
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class EditClientViewModel : BaseViewModel
    {
        private int id;
        private string phoneNumber;
        private string name;
        private string address;
        /// <summary>
        /// Services come from Factory when the object is built, so these field initializers have
        /// run before the constructor body calls LoadItemById.
        /// </summary>
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly IClientsServices _services = Factory.ClientsServices();
        private readonly ILessonsServices _lessonsServices = Factory.LessonsServices();
        private bool passed;
        private DateTime passDate;

        /// <summary>
        /// Only model.Id is used; the other values are read back from the service by LoadItemById.
        /// That call is started without being awaited, so the properties fill in after the
        /// constructor returns.
        /// </summary>
        public EditClientViewModel(ClientDataModel model)
        {
            LoadItemById(model.Id);
            SaveCommand = new Command(OnSave, ValidateSave);
            CancelCommand = new Command(OnCancel);
            // Any property change, including the ones raised while loading, makes the Save button
            // re-run ValidateSave, so its enabled state follows Name.
            PropertyChanged +=
                (_, __) => SaveCommand.ChangeCanExecute();
        }

        public int Id { get => id;
            set
            {
                if (id == value)
                    return;

                id = value;
                OnPropertyChanged();
            }
        }

        public string PhoneNumber { get => phoneNumber;
            set
            {
                if (phoneNumber == value)
                    return;

                phoneNumber = value;
                OnPropertyChanged();
            }
        }

        public string Name { get => name;
            set
            {
                if (name == value)
                    return;

                name = value;
                OnPropertyChanged();
            }
        }

        public string Address { get => address;
            set
            {
                if (address == value)
                    return;

                address = value;
                OnPropertyChanged();
            }
        }

        public Command SaveCommand { get; }
        public Command CancelCommand { get; }

        public bool Passed {
            get => passed;
            set
            {
                if (passed == value)
                    return;

                passed = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Enables Save only when Name has a non-whitespace character; PhoneNumber is checked later
        /// in OnSave instead. Each call also logs an event, and it runs on every property change.
        /// </summary>
        private bool ValidateSave()
        {
            _eventTracker.TrackEvent("EditClient:ValidateSave");
            return !string.IsNullOrWhiteSpace(Name);
        }

        private async void OnCancel()
        {
            // This will pop the current page off the navigation stack
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// Copies the stored client into the properties, with FirstName mapped to Name. PassDate is
        /// not read here.
        /// </summary>
        public async void LoadItemById(int id)
        {
            ClientDataModel item = await _services.GetById(id);
            Id = item.Id;
            Name = item.FirstName;
            PhoneNumber = item.PhoneNumber;
            Address = item.Address;
            Passed = item.Passed;
        }

        private async void OnSave()
        {
            try
            {
                // Name is checked again here, and PhoneNumber only here. Either being empty or
                // whitespace shows an alert and saves nothing.
                if (string.IsNullOrWhiteSpace(Name))
                {
                    await Application.Current.MainPage.DisplayAlert("Not Saved", "Name cannot be empty", "OK");
                    return;
                }

                if (string.IsNullOrWhiteSpace(PhoneNumber))
                {
                    await Application.Current.MainPage.DisplayAlert("Not Saved", "Mobile number cannot be empty", "OK");
                    return;
                }

                // Marking as passed needs a Yes answer. Answering No returns without saving and
                // leaves the page open.
                if (Passed)
                {
                    bool answer = await Application.Current.MainPage.DisplayAlert("Warning", "Are you sure you want to mark this student as passed? This student will be archived and you will not be able to edit after", "Yes", "No");
                    if (answer)
                    {
                        // PassDate is set before SaveStudent so the stored record carries the
                        // current local time. Saving comes before deleting lessons, so a failed
                        // save leaves the lessons in place.
                        PassDate = DateTime.Now;
                        await SaveStudent();
                        // SaveStudent and DeleteFutureLessons record their own errors and throw on,
                        // so the page stays open if either step failed.
                        await DeleteFutureLessons();
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                else
                {
                    await SaveStudent();
                    await Application.Current.MainPage.Navigation.PopAsync(); // Navigate back to the previous page
                }
            }
            catch (Exception exception)
            {
                // Errors rethrown by SaveStudent or DeleteFutureLessons end here after being
                // recorded there, so they are tracked twice and PopAsync is skipped.
                _errorTracker.TrackError(exception);
            }
        }

        /// <summary>
        /// Fetches the future lessons for this client's Id and deletes them one at a time. If a
        /// delete throws, the lessons already deleted stay deleted.
        /// </summary>
        private async Task DeleteFutureLessons()
        {
            try
            {
                _eventTracker.TrackEvent("DeleteFutureLessons");
                var lessons = await _lessonsServices.GetFutureLessonsByStudentId(Id);
                foreach (LessonDataModel lesson in lessons)
                {
                    await _lessonsServices.DeleteItemById(lesson.Id);
                }
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
                throw;
            }
        }

        /// <summary>
        /// Builds a new ClientDataModel from the current properties, keeping Id so the service gets
        /// the existing record's key. PassDate is assigned only in the confirmed-pass path of
        /// OnSave; otherwise it holds whatever value it already had.
        /// </summary>
        private async Task SaveStudent()
        {
            try
            {
                var data = new ClientDataModel
                {
                    Id = Id,
                    FirstName = Name,
                    PhoneNumber = PhoneNumber,
                    Address = Address,
                    Passed = Passed,
                    PassDate = PassDate
                };

                await _services.Save(data);
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
                throw;
            }
        }

        public DateTime PassDate
        {
            get => passDate;
            set
            {
                if (DateTime.Equals(passDate, value))
                    return;

                passDate = value;
                OnPropertyChanged();
            }
        }
    }
}
