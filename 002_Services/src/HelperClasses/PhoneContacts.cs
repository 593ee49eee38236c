/*
 * Loads the device's contacts, drops those that match a not-passed client, and returns what is
 * left for import, either as full models or as names. Both methods first check the contacts
 * permission through Plugin.Permissions and request it when it is not granted, then read contacts
 * through Xamarin.Essentials. Results are kept in instance fields shared by both methods, so each
 * call overwrites what the other stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;
using Xamarin.Essentials;
using Permissions = Xamarin.Essentials.Permissions;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace Services.HelperClasses
{
    public class PhoneContacts : IPhoneContacts
    {
        private readonly IErrorTracker _errorTracker = new ErrorTracker();
        private readonly IEventTracker _eventTracker = new EventTracker();
        private readonly IClientsServices _clientService = new ClientsServices();


        private readonly IDevicePermissionStatusFetcher
            _devicePermissionsService = new DevicePermissionStatusFetcher();

        private readonly IContactImportFilter
            _contactImportFilter = new ContactImportFilter();

        /// <summary>
        /// These start as empty lists, so a first call that fails still returns an empty sequence
        /// rather than null.
        /// </summary>
        private List<ClientDataModel> _existingClients = new List<ClientDataModel>();
        private IEnumerable<Contact> _contacts = new List<Contact>();
        private IEnumerable<ClientImportDataModel> _clientImportDataModels = new List<ClientImportDataModel>();

        public async Task<IEnumerable<string>> GetPhoneContactNames(int loadAmount)
        {
            try
            {
                var contactsPermissionsStatus = await _devicePermissionsService
                    .CheckPermissionStatusAsync(Permission.Contacts);

                if (contactsPermissionsStatus != PermissionStatus.Granted)
                {
                    var rationale = await CrossPermissions.Current
                        .ShouldShowRequestPermissionRationaleAsync(Permission.Contacts);
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Contacts);
                    var status = results[Permission.Contacts];
                }

                // Nothing is loaded until the user picks a contact. Only whether one was picked
                // matters, not which one.
                var singleContact = await Xamarin.Essentials.Contacts.PickContactAsync();

                if (singleContact == null)
                {
                    // Cancelling the picker returns null, unlike the error path, which returns
                    // names from the stored fields.
                    return null;
                }

                // Only not-passed clients are handed to the filter for comparison.
                _existingClients = await _clientService.GetNotPassedClients();

                _contacts = await Xamarin.Essentials.Contacts.GetAllAsync();

                _clientImportDataModels = _contactImportFilter
                    .FilterOutAnyContactsThatAreAlreadyExistingClients(_contacts, _existingClients);
            }
            catch (Exception e)
            {
                // After an exception the fields keep whatever the last successful call stored, so
                // stale or empty results come back rather than an error.
                _errorTracker.TrackError(e);
            }

            // The field is read now, but each name is projected only when the caller enumerates.
            return _clientImportDataModels.Select(x => x.Name);
        }

        public async Task<IEnumerable<ClientImportDataModel>> GetPhoneContacts()
        {
            try
            {
                var contactsPermissionsStatus = await _devicePermissionsService
                    .CheckPermissionStatusAsync(Permission.Contacts);

                if (contactsPermissionsStatus != PermissionStatus.Granted)
                {
                    var rationale = await CrossPermissions.Current
                        .ShouldShowRequestPermissionRationaleAsync(Permission.Contacts);
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Contacts);
                    var status = results[Permission.Contacts];
                }

                // These are the same load-and-filter steps as GetPhoneContactNames but without the
                // contact picker, so this path reads all contacts straight away.
                _existingClients = await _clientService.GetNotPassedClients();

                _contacts = await Xamarin.Essentials.Contacts.GetAllAsync();

                _clientImportDataModels = _contactImportFilter
                    .FilterOutAnyContactsThatAreAlreadyExistingClients(_contacts, _existingClients);

            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return _clientImportDataModels;
        }
    }
}
