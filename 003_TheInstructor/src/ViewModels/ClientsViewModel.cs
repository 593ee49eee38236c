/*
 * Holds the student list shown on the clients page and the navigation that starts from it.
 * ExecuteLoadItemsCommand fetches the students from the clients service, sorts them by first name
 * and keeps that list as the source for searches. Setting SearchText filters that stored list, and
 * clearing the text loads it again from the service. The commands push the import, new-client or
 * client-detail pages onto the app's main NavigationPage, and errors and events are reported to
 * the trackers from Factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;
using Services.HelperClassesForDataServices;
using Services.HelperClasses;
using TheInstructor.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TheInstructor.ViewModels
{
    public class ClientsViewModel : BaseViewModel
    {
        private List<ClientDataModel> _items;
        /// <summary>
        /// The sorted list from the most recent load, which searches filter. It starts empty, so a
        /// search made before any load filters an empty list.
        /// </summary>
        private List<ClientDataModel> _notPassedClients = new List<ClientDataModel>();
        private string _searchText;
        private Command _importCommand;
        public readonly IClientSearchFilter _clientSearchFilter = Factory.ClientSearchFilter();
        private ClientDataModel _selectedItem;
        private readonly IClientsServices _service = Factory.ClientsServices();
        private bool _searchVisible;
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();

        public List<ClientDataModel> Items
        {
            get => _items;
            set
            {
                // Equals on a List compares references, so assigning a new list with the same
                // contents still raises PropertyChanged.
                if (Equals(_items, value)) return;
                _items = value;
                OnPropertyChanged();
            }
        }

        public Command LoadItemsCommand { get; }

        public Command AddItemCommand { get; }

        public Command<ClientDataModel> ItemTapped { get; }

        public Command ImportCommand
        {
            get => _importCommand;
            set
            {
                if (Equals(_importCommand, value)) return;
                _importCommand = value;
                OnPropertyChanged();
            }
        }

        public ClientsViewModel()
        {
            Title = "Students";
            Items = new List<ClientDataModel>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());

            ItemTapped = new Command<ClientDataModel>(OnItemSelected);

            AddItemCommand = new Command(OnAddItem);

            ImportCommand = new Command(Import);
        }

        private async void Import()
        {
            try
            {
                _eventTracker.TrackEvent("ImportContacts");

                var view = new ImportClientsPage();
                // This cast needs App.Current.MainPage to be a NavigationPage. Any failure here,
                // including a failed cast, is caught and sent to the error tracker.
                await ((NavigationPage)App.Current.MainPage).Navigation.PushAsync(view);
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }
        }

        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;

            try
            {
                var items = await _service.GetNotPassedClients();
                // After a load, Items and _notPassedClients refer to the same list until a search
                // assigns a filtered one to Items.
                Items = _notPassedClients = items.OrderBy(x => x.FirstName).ToList();
                // The count comes from the unsorted result. For example, 6 students show the
                // search box, while 5 or fewer hide it.
                SearchVisible = items.Count > 5;
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }

            // This runs after the catch, so IsBusy is reset even when the load fails. In this
            // class, it is the only place IsBusy is set back to false.
            IsBusy = false;
        }

        /// <summary>
        /// Sets IsBusy and clears the selection, but does not load anything itself.
        /// </summary>
        public void OnAppearing()
        {
            IsBusy = true;
            SelectedItem = null;
        }

        public ClientDataModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value)) return;
                _selectedItem = value;
                OnPropertyChanged();
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                // An ordinal, case-sensitive comparison, so changing only the letter case still
                // counts as a change and filters again. Null and "" are different values here, and
                // both lead to a reload in FilterSearch.
                if (string.Equals(_searchText, value, StringComparison.Ordinal)) return;
                _searchText = value;
                OnPropertyChanged();
                // Runs only when the text actually changed, after listeners have been notified of
                // the new text.
                FilterSearch(value);
            }
        }

        public bool SearchVisible
        {
            get => _searchVisible;
            set
            {
                if (_searchVisible == value) return;
                _searchVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each non-empty search filters every student loaded last, not the list currently shown.
        /// Clearing the text reloads every student from the service. async void, so every failure
        /// must be caught here.
        /// </summary>
        private async void FilterSearch(string searchText)
        {
            try
            {
                if (!string.IsNullOrEmpty(searchText))
                {
                    Items = _clientSearchFilter.FilterListByFirstNameFromSearchCriteria(searchText, _notPassedClients);
                }
                else
                {
                    await ExecuteLoadItemsCommand();
                }
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }
        }

        async void OnAddItem(object obj)
        {
            _eventTracker.TrackEvent("ClientNavigateTo:NewClientPage");
            var view = new NewClientPage();
            await ((NavigationPage)App.Current.MainPage).Navigation.PushAsync(view);
        }

        async void OnItemSelected(ClientDataModel item)
        {
            try
            {
                // A null item means nothing to open, so the method returns without tracking an
                // event or navigating.
                if (item == null) return;

                _eventTracker.TrackEvent("ClientNavigateTo:ClientDetailTabbedPage");
                var view = new ClientDetailTabbedPage(item);
                await ((NavigationPage)App.Current.MainPage).Navigation.PushAsync(view);
            }
            catch (Exception ex)
            {
                _errorTracker.TrackError(ex);
            }
        }

        private async Task RequestPermissions()
        {
            try
            {
                PermissionStatus contactsReadAccess = await Permissions.RequestAsync<Permissions.ContactsRead>();
                PermissionStatus contactsWriteAccess = await Permissions.RequestAsync<Permissions.ContactsWrite>();
                PermissionStatus phoneAccess = await Permissions.RequestAsync<Permissions.Phone>();
            }
            catch (Exception ex)
            {
                var s = ex.Message;
            }

        }
    }
}
