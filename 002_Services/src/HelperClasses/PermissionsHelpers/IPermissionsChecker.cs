/*
 * Declares two asynchronous permission requests: the SMS request yields a boolean, and the
 * contacts request returns no result.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses.PermissionsHelpers
{
    public interface IPermissionsChecker
    {
        Task<bool> RequestSmsPermissionAsync();
        Task RequestContactsPermissionAsync();
    }
}
