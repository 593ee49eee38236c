/*
 * Declares asynchronous reads of device contacts: names up to a load amount, or contacts as import
 * models.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Services.HelperClasses
{
    public interface IPhoneContacts
    {
        Task<IEnumerable<string>> GetPhoneContactNames(int loadAmount);

        Task<IEnumerable<ClientImportDataModel>> GetPhoneContacts();
    }
}
