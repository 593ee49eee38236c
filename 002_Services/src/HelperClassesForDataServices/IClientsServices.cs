/*
 * Declares asynchronous client storage: a count, lookup by id, saving, deleting by id, and
 * separate lists for clients who have passed and those who have not.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClassesForDataServices
{
    public interface IClientsServices
    {
        Task<int> GetClientCount();
        Task<List<ClientDataModel>> GetNotPassedClients();
        Task<ClientDataModel> GetById(int id);
        Task Save(ClientDataModel model);
        Task DeleteItemById(int itemId);
        Task<List<ClientDataModel>> GetPassedStudents();
    }
}
