/*
 * Keeps the app's settings row, which holds the install date and the subscription end date.
 * ApplicationData returns the first stored row, or creates one stamped with the current UTC time,
 * so every getter here can create that row on first use. Save updates or inserts by Id, and
 * IncrementSubscriptionDateByDays rewrites the end date through Save.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Services.HelperClasses;
using TheInstructor.DataServices.Domain;
using TheInstructor.DataServices.Repositories;
using TheInstructor.DataServices.Repositories.Interfaces;

namespace Services.HelperClassesForDataServices
{
    public class ApplicationDataServices : IApplicationDataServices
    {
        /// <summary>
        /// Each instance builds its own repository and trackers instead of receiving them through
        /// the constructor.
        /// </summary>
        private readonly IRepository<ApplicationDataModel> _repo =
            new Repository<ApplicationDataModel>();

        private readonly IErrorTracker _errorTracker = new ErrorTracker();
        private readonly IEventTracker _eventTracker = new EventTracker();

        public async Task<ApplicationDataModel> ApplicationData()
        {
            var existingApplicationData = await _repo.GetMany();

            if (existingApplicationData.Any())
            {
                return existingApplicationData.FirstOrDefault();
            }

            var application = new ApplicationDataModel()
            {
                ApplicationName = "com.belrara.drivinginstructormanager",
                UserAccountStartDate = DateTime.UtcNow,
            };

            await _repo.Insert(application);
            // The inserted row is read back by its Id rather than returning the local object.
            return await _repo.Get(application.Id);
        }

        public async Task<DateTime> GetApplicationInstallDate()
        {
            // .Value throws InvalidOperationException if the stored row has no
            // UserAccountStartDate.
            return (await ApplicationData()).UserAccountStartDate.Value;
        }

        public async Task Save(ApplicationDataModel model)
        {
            try
            {
                if (model != null)
                {
                    var existingItem = await _repo.Get(x => x.Id == model.Id);

                    if (existingItem != null)
                    {
                        await _repo.Update(model);
                        return;
                    }

                    await _repo.Insert(model);
                }
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        public async Task<DateTime?> GetSubscriptionNextCheckDate()
        {
            return (await ApplicationData()).SubscriptionEndDate;
        }

        public async Task IncrementSubscriptionDateByDays(int days)
        {
            var applicationData = await ApplicationData();

            // The end date is counted from the current local time, not added to the old end date,
            // so days = 30 sets it to now plus 30 days.
            applicationData.SubscriptionEndDate =
                DateTime.Now.AddDays(days);

            await Save(applicationData);
        }
    }
}
