/*
 * Startup helpers that set up the SQLite database, make sure one application record exists, and
 * register the Syncfusion license. Each method catches and tracks its own exceptions, so a failure
 * in one does not stop callers from running the others.
 */
using System.Threading.Tasks;
using Syncfusion.Licensing;
using TheInstructor.DataServices.Domain;
using TheInstructor.DataServices.Repositories;
using TheInstructor.DataServices.Repositories.Interfaces;


namespace Services.HelperClasses
{
    public class InitializeServices : IInitializeServices
    {
        private readonly IRepository<ApplicationDataModel>
            _applicationRepo = new Repository<ApplicationDataModel>();

        private readonly IErrorTracker _errorTracker = new ErrorTracker();
        private readonly IEventTracker _eventTracker = new EventTracker();

        public async Task InitializeDb()
        {
            try
            {
                // Task.Run moves the synchronous initialisation off the calling thread, and
                // awaiting it lets its exceptions reach the catch.
                await Task.Run(() => TheInstructor.DataServices.SQLiteHelper.Init());
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);

            }
        }

        public async Task InitializeApplicationInfo()
        {
            try
            {
                var application = new ApplicationDataModel()
                {
                    ApplicationName = "com.belrara.drivinginstructormanager",
                    UserAccountStartDate = System.DateTime.UtcNow
                };


                // Both sides are lower-cased, so a stored name that differs only in case still
                // counts as existing.
                var app = await _applicationRepo
                    .Get(x => x.ApplicationName.ToLower() == "com.belrara.drivinginstructormanager".ToLower());

                // Inserting only when the record is missing keeps repeated startups from adding
                // duplicates and leaves the first UserAccountStartDate, set in UTC, untouched.
                if (app == null)
                {
                    await _applicationRepo
                        .Insert(application);
                }
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);
                
            }
        }

        public async Task RegisterSyncfusionLicense()
        {
            try
            {
                await Task.Run(() =>SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY"));
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);
                                  
            }
        }
        
    }
}
