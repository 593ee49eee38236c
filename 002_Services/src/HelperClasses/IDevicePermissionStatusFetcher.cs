/*
 * Declares one asynchronous operation that reports a device permission's status using the
 * Plugin.Permissions types.
 */
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Services.HelperClasses
{
    public interface IDevicePermissionStatusFetcher
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
    }
}
