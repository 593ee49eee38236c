/*
 * Keeps the students whose first name contains the search text, ignoring case. A missing first
 * name counts as empty, so only an empty search text matches it.
 */
using System.Collections.Generic;
using System.Linq;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public class ClientSearchFilter : IClientSearchFilter
    {
        public List<ClientDataModel> FilterListByFirstNameFromSearchCriteria(string searchText, List<ClientDataModel> list)
        {
            return list
                .Where(x => (x.FirstName ?? "").ToLower().Contains(searchText.ToLower()))
                .ToList();
        }
    }
}
