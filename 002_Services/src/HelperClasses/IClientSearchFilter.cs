/*
 * Declares one operation that filters a client list by first name against search text and returns
 * a list.
 */
using System.Collections.Generic;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface IClientSearchFilter
    {
        List<ClientDataModel> FilterListByFirstNameFromSearchCriteria(string searchText, List<ClientDataModel> list);
    }
}
