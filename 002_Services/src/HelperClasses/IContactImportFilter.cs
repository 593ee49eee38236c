/*
 * Declares one operation that turns device contacts into import models while leaving out contacts
 * that already exist as clients.
 */
using System.Collections.Generic;
using Xamarin.Essentials;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface IContactImportFilter
    {
        List<ClientImportDataModel> FilterOutAnyContactsThatAreAlreadyExistingClients(IEnumerable<Contact> contacts, List<ClientDataModel> existingClients);
    }
}
