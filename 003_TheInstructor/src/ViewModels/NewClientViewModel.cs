/*
 * Backs the new-client form. Save is enabled only once a first name and a phone number hold
 * visible text. Saving builds a client record, stores it through the clients service and pops
 * back. Cancel pops without saving.
 */
using System;
using DataServices.Domain;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class NewClientViewModel : BaseViewModel
    {
        private string _firstName;
        private string _phoneNumber;
        private string _address;

        private readonly Command _saveCommand;
        private readonly Command _cancelCommand;
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly IClientsServices _service = Factory.ClientsServices();

        public NewClientViewModel()
        {
            _saveCommand = new Command(OnSave, ValidateSave);
            _cancelCommand = new Command(OnCancel);

            // Any property change re-runs ValidateSave through ChangeCanExecute, so the Save
            // button follows the form as the user types.
            this.PropertyChanged +=
                (_, __) => SaveCommand.ChangeCanExecute();
        }

        /// <summary>
        /// Address is optional. Example: FirstName "Ann" with PhoneNumber "  " returns false, and
        /// any phone with a non-space character makes it true. Each evaluation also logs an event.
        /// </summary>
        private bool ValidateSave()
        {
            _eventTracker.TrackEvent("NewClient:ViewModel:ValidateSave");
            return !String.IsNullOrWhiteSpace(_phoneNumber)
                   && !String.IsNullOrWhiteSpace((_firstName));
        }
        

        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        public string PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }

        public Command SaveCommand => _saveCommand;
        public Command CancelCommand => _cancelCommand;

        private async void OnCancel()
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }
        private async void OnSave()
        {
            try
            {
                var data = new ClientDataModel()
                {
                    FirstName = FirstName,
                    PhoneNumber = PhoneNumber,
                    Address = Address
                };
                await _service.Save(data);
                // The page pops only after the save completes. If saving throws, the form stays
                // open and the error is only tracked, with no alert.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }
    }
}
