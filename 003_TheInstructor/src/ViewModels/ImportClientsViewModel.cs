/*
 * Lists phone contacts that are not yet clients, lets the user search and tick them, and saves the
 * ticked ones as new clients. OnAppearing clears the selection and loads contacts from the device
 * after checking or requesting the contacts permission. ExecuteLoadItemsCommand then fetches
 * clients not marked as passed and keeps only contacts that do not already match one. The result
 * is held in _existingClients as the full list, while Items holds what the page shows: either the
 * full list or a name search over it. IsBusy guards the loading steps, so it must be false before
 * ExecuteLoadItemsCommand is called.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using TheInstructor.DataServices.Domain;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class ImportClientsViewModel : BaseViewModel
    {
        private List<ClientImportDataModel> items;
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly IClientsServices _service = Factory.ClientsServices();
        private readonly IDevicePermissionStatusFetcher _devicePermissionsService = Factory.DevicePermissionStatusFetcher();
        private readonly IContactImportFilter _contactImportFilter = Factory.ContactImportFilter();
        /// <summary>
        /// _existingClients is the full filtered contact list and the source for both search and
        /// import; Items may be a subset of it.
        /// </summary>
        private List<ClientImportDataModel> _existingClients = new();
        private string _searchText;
        /// <summary>
        /// _contacts holds the device contacts from the last load and starts empty, so a load run
        /// before any contacts are read compares an empty list.
        /// </summary>
        private IEnumerable<Contact> _contacts = new List<Contact>();
        private ClientImportDataModel selectedItem;

        public ImportClientsViewModel()
        {
            Title = "Import from contacts";
            Items = new List<ClientImportDataModel>();
            LoadItemsCommand = new Command(ExecuteLoadItemsCommand);
            ImportButtonCommand = new Command(ImportClicked);
        }

        private async void ImportClicked()
        {
            // The selection is read from the unfiltered list, so rows hidden by the search are
            // imported too.
            var selectedContactsToImport = _existingClients
                .Where(x => x.IsSelected)
                .ToList();


            if (!selectedContactsToImport.Any())
            {
                await Application.Current.MainPage.DisplayAlert(
                    "Warning",
                    "No contacts selected",
                    "Ok");
                return;
            }

            IsBusy = true;

            foreach (var contactToImport in selectedContactsToImport)
            {
                // Each ticked contact becomes a new client with only a phone number and a name,
                // and a null name is stored as empty. The saves run one after another.
                await _service.Save(new ClientDataModel
                {
                    PhoneNumber = contactToImport.PhoneNumber,
                    FirstName = contactToImport.Name ?? "",
                });
            }

            // IsBusy is cleared before reloading because ExecuteLoadItemsCommand returns at once
            // while it is true.
            IsBusy = false;

            // Reloading compares the contacts against the client list again, now including the
            // ones just saved.
            ExecuteLoadItemsCommand();

            await Application.Current.MainPage.DisplayAlert(
                "Complete", 
                "All selected contacts have been imported", 
                "Ok");
        }

        public List<ClientImportDataModel> Items {
            get => items;
            set
            {
                if (Equals(items, value))
                    return;

                items = value;
                OnPropertyChanged();
            }
        }

        public Command LoadItemsCommand { get; }

        public string SearchText {
            get => _searchText;
            set
            {
                if (string.Equals(_searchText, value, StringComparison.Ordinal))
                    return;

                _searchText = value;
                OnPropertyChanged();
                // Setting SearchText refilters at once.
                FilterSearch(value);
            }
        }

        private async void FilterSearch(string searchText)
        {
            try
            {
                // Matching is a case-insensitive substring test on the name, with a null name
                // counted as empty; for the search "an", a contact named "Anna" matches. An empty
                // or null search shows the full list again.
                if (!string.IsNullOrEmpty(searchText))
                {
                    Items = _existingClients
                        .Where(x => (x.Name ?? "").ToLower().Contains(searchText.ToLower())).ToList();
                }
                else
                {
                    Items = _existingClients;
                }
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }
        }

        private async void FirstLoadOfContactsFromPhone()
        {
            try
            {
                // A call while busy does nothing, so appearing again during a load does not start
                // a second load.
                if (!IsBusy)
                {
                    IsBusy = true;

                    var permissionStatus = await _devicePermissionsService.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Contacts);
                    // When permission is already granted, the contacts are read right away.
                    // Otherwise the system request is shown, and the same read follows only if it
                    // is granted.
                    if (permissionStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        var items = await Contacts.GetAllAsync();
                        _contacts = items.ToList();
                        // IsBusy is cleared first because ExecuteLoadItemsCommand does nothing
                        // while busy.
                        IsBusy = false;
                        ExecuteLoadItemsCommand();
                    }
                    else if (await Permissions.RequestAsync<Permissions.ContactsRead>() == PermissionStatus.Granted)
                    {
                        var items = await Contacts.GetAllAsync();
                        _contacts = items.ToList();
                        IsBusy = false;
                        ExecuteLoadItemsCommand();
                    }
                    else
                    {
                        // Without permission, the user is told and the page is closed.
                        IsBusy = false;
                        await Application.Current.MainPage.DisplayAlert("Warning", "Contacts cannot be imported without permission to access contact", "Ok");
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
            }
            catch (Exception exception)
            {
                IsBusy = false;
                _errorTracker.TrackError(exception);
            }
        }



        private async void ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            var contactList = await GetContactsList();
            // Both fields get the same list, so a search typed before the reload is not applied to
            // the new list until SearchText changes.
            _existingClients = contactList;
            Items = contactList;
            IsBusy = false;
        }

        /// <summary>
        /// Any error while filtering is tracked and yields an empty list, so the page shows no
        /// contacts rather than failing.
        /// </summary>
        private async Task<List<ClientImportDataModel>> GetContactsList()
        {
            try
            {
                return await Filter();
            }
            catch (Exception exception)
            {
                _errorTracker.TrackError(exception);
            }

            return new List<ClientImportDataModel>();
        }

        /// <summary>
        /// Only clients not marked as passed are compared against, so a contact matching a passed
        /// client can still be listed.
        /// </summary>
        private async Task<List<ClientImportDataModel>> Filter()
        {
            var clients = await _service.GetNotPassedClients();

            return _contactImportFilter.FilterOutAnyContactsThatAreAlreadyExistingClients(_contacts, clients);
        }

        /// <summary>
        /// Clears the selection and starts the contact load without waiting for it.
        /// </summary>
        public async void OnAppearing()
        {
            SelectedItem = null;
            FirstLoadOfContactsFromPhone();
        }

        public ClientImportDataModel SelectedItem {
            get => selectedItem;
            set
            {
                if (Equals(selectedItem, value))
                    return;

                selectedItem = value;
                OnPropertyChanged();
            }
        }

        public Command ImportButtonCommand { get; }
    }
}
