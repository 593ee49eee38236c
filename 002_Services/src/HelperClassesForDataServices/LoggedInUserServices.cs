using System;
using System.Linq;
using System.Threading.Tasks;
using Services.HelperClasses;
using TheInstructor.DataServices.Domain;
using TheInstructor.DataServices.Repositories;
using TheInstructor.DataServices.Repositories.Interfaces;

namespace Services.HelperClassesForDataServices
{
    public class LoggedInUserServices : ILoggedInUserServices
    {
        private readonly IErrorTracker _errorTracker = new ErrorTracker();
        private readonly IEventTracker _eventTracker = new EventTracker();

        private readonly IRepository<LoggedInUserDataModel> _repo =
            new Repository<LoggedInUserDataModel>();

        public async Task<LoggedInUserDataModel> GetLoggedInUser()
        {
            try
            {
                return (await _repo.GetMany())
                    .FirstOrDefault();
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
                throw;
            }
        }

        public async Task SaveAuthenticatedUser(string email, string password)
        {
            var users = await _repo.GetMany();

            foreach (var user in users)
            {
                await _repo.Delete(user);
            }

            var userToInsert = new LoggedInUserDataModel()
            {
                Email = email,
                Password = password
            };

            await _repo.Insert(userToInsert);
        }
    }
}
