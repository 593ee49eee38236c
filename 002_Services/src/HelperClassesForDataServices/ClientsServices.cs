/*
 * Reads and writes client records through a repository that this class creates itself. Every
 * method catches repository exceptions, reports them to the error tracker and returns a fallback:
 * an empty list, a blank client or a count of 0. Callers therefore cannot tell a failure from an
 * empty result. Save updates or inserts depending on whether a row with the same Id exists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DataServices.DbCompressorFiles;
using Services.HelperClasses;
using TheInstructor.DataServices.Domain;
using TheInstructor.DataServices.Repositories;
using TheInstructor.DataServices.Repositories.Interfaces;

namespace Services.HelperClassesForDataServices
{
    public class ClientsServices : IClientsServices
    {
        private readonly IErrorTracker _errorTracker = new ErrorTracker();
        private readonly IEventTracker _eventTracker = new EventTracker();
        private readonly IRepository<ClientDataModel> _repo = new Repository<ClientDataModel>();

        public async Task<List<ClientDataModel>> GetNotPassedClients()
        {
            var items = new List<ClientDataModel>();

            try
            {
                // Returns clients whose Passed is false. The error path also records which
                // database file was open.
                items = await _repo.GetItems(x => x.Passed == false);
            }
            catch (Exception e)
            {
                var dbPathFetcher = new DbPathFetcher();
                // The database file path is attached to the error report under a descriptive key.
                var properties = new Dictionary<string, string>()
                {
                    { "Get not passed clients", dbPathFetcher.GetDbPath() },
                };
                _errorTracker.TrackError(e, properties);
            }

            return items;
        }

        public async Task<ClientDataModel> GetById(int id)
        {
            // If the lookup throws, the caller receives this blank client rather than null.
            var item = new ClientDataModel();

            try
            {
                item = await _repo.Get(id);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return item;
        }

        public async Task Save(ClientDataModel model)
        {
            try
            {
                // A null model is ignored. Otherwise the Id lookup chooses an update for an
                // existing row and an insert for a new one.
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

        public async Task DeleteItemById(int id)
        {
            try
            {
                var item = await _repo.Get(x => x.Id == id);

                // An unknown id is a silent no-op.
                if (item != null)
                {
                    await _repo.Delete(item);
                }
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        public async Task<List<ClientDataModel>> GetPassedStudents()
        {
            var items = new List<ClientDataModel>();

            try
            {
                items = await _repo.GetItems(x => x.Passed == true);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return items;
        }

        public async Task<int> GetClientCount()
        {
            try
            {
                // Loads every client with a positive Id and counts them in memory. A failure gives
                // 0, the same as an empty table.
                var clients = await _repo.GetItems(x => x.Id > 0);

                return clients.Count;
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return 0;
        }
    }
}
