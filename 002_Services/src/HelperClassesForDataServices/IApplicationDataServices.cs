/*
 * Declares asynchronous access to the application data record: reading and saving it, its install
 * date, a nullable next subscription check date, and moving that date forward by a number of days.
 */
using System;
using System.Threading.Tasks;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClassesForDataServices
{
    public interface IApplicationDataServices
    {
        Task<ApplicationDataModel> ApplicationData();
        Task<DateTime> GetApplicationInstallDate();
        Task Save(ApplicationDataModel model);
        Task<DateTime?> GetSubscriptionNextCheckDate();
        Task IncrementSubscriptionDateByDays(int days);
    }
}
