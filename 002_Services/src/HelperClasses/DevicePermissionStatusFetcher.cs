/*
 * Asks the Plugin.Permissions cross-platform service for the current status of one device
 * permission.
 */
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace Services.HelperClasses
{
    public class DevicePermissionStatusFetcher : IDevicePermissionStatusFetcher
    {
        public async Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
        }
    }
}
