/*
 * Declares three awaitable start-up steps: the database, application info, and Syncfusion license
 * registration.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses
{
    public interface IInitializeServices
    {
        Task InitializeDb();
        Task InitializeApplicationInfo();
        Task RegisterSyncfusionLicense();
    }
}
