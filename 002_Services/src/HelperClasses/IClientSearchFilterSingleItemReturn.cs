/*
 * Declares one operation that searches a client list by first name and returns a single client.
 */
using System.Collections.Generic;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
	public interface IClientSearchFilterSingleItemReturn
	{
        ClientDataModel FilterListByFirstNameFromSearchCriteriaReturnSingleItem(string value, List<ClientDataModel> list);
	}
}
