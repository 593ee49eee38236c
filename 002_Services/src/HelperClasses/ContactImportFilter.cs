/*
 * Turns phone contacts into import candidates, taking each contact's first phone number, and drops
 * those whose number exactly matches a student's stored number.
 */
using System.Collections.Generic;
using System.Linq;
using TheInstructor.DataServices.Domain;
using Xamarin.Essentials;

namespace Services.HelperClasses
{
    public class ContactImportFilter : IContactImportFilter
    {
        /// <summary>
        /// Contacts whose phone number is not already a student's.
        /// </summary>
        public List<ClientImportDataModel> FilterOutAnyContactsThatAreAlreadyExistingClients(IEnumerable<Contact> contacts, List<ClientDataModel> existingClients)
        {
            var existingNumbers = existingClients.Select(x => x.PhoneNumber).ToList();

            return contacts
                .Select(x => new ClientImportDataModel
                {
                    Name = x.DisplayName,
                    PhoneNumber = x.Phones?.FirstOrDefault()?.PhoneNumber
                })
                .Where(x => !existingNumbers.Contains(x.PhoneNumber))
                .ToList();
        }
    }
}
