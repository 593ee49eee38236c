/*
 * Returns the first student, in list order, whose first name contains the value, ignoring case;
 * returns null when none matches. It reuses a list filter it creates for itself.
 */
using System.Collections.Generic;
using System.Linq;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public class ClientSearchFilterSingleItemReturn : IClientSearchFilterSingleItemReturn
    {
        private readonly IClientSearchFilter _clientSearchFilter = new ClientSearchFilter();

        public ClientDataModel FilterListByFirstNameFromSearchCriteriaReturnSingleItem(string value, List<ClientDataModel> list)
        {
            return _clientSearchFilter.FilterListByFirstNameFromSearchCriteria(value, list).FirstOrDefault();
        }
    }
}
