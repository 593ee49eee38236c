/*
 * Declares one awaitable operation that deletes a student identified by client id.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses
{
    public interface IClientDeleter
    {
        Task DeleteStudent(int selectedClientId);
    }
}
