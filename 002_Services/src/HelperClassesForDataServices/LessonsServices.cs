/*
 * Queries and stores lessons through a repository that this class creates itself, mostly filtering
 * by student and by StartDateTime or EndDateTime against the local clock. Except for GetMany, each
 * method catches repository errors, reports them and returns a fallback such as an empty list, a
 * blank lesson or 0, so a failure looks like missing data. GetMany lets exceptions reach the
 * caller, and GetLastLesson builds on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataServices.DbCompressorFiles;
using Services.HelperClasses;
using TheInstructor.DataServices.Domain;
using TheInstructor.DataServices.Repositories;
using TheInstructor.DataServices.Repositories.Interfaces;

namespace Services.HelperClassesForDataServices
{
    public class LessonsServices : ILessonsServices
    {
        private readonly IErrorTracker _errorTracker = new ErrorTracker();
        private readonly IEventTracker _eventTracker = new EventTracker();

        private readonly IRepository<LessonDataModel>
            _repo = new Repository<LessonDataModel>();

        public async Task<List<LessonDataModel>> GetMany()
        {
            // There is no try block here, unlike the rest of the class.
            return await _repo.GetMany();
        }

        public async Task<LessonDataModel> Get(int id)
        {
            // This blank lesson is returned unchanged if the repository call throws.
            var item = new LessonDataModel();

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

        public async Task<List<LessonDataModel>> GetFutureLessonsByStudentId(int id)
        {
            var items = new List<LessonDataModel>();

            try
            {
                // Filters on end time, so a lesson already under way still counts as future.
                items = await _repo.GetItems(x => x.StudentId == id
                    && x.EndDateTime > DateTime.Now);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return items;
        }

        public async Task<List<LessonDataModel>> GetAllLessonsByStudentId(int id)
        {
            var items = new List<LessonDataModel>();

            try
            {
                items = await _repo.GetItems(x => x.StudentId == id);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return items;
        }

        public async Task Save(LessonDataModel model)
        {
            try
            {
                if (model != null)
                {
                    // A null model is skipped. A row with the same Id is updated; otherwise the
                    // model is inserted.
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
                // Deleting an id that is not stored does nothing.
                var item = await _repo.Get(x => x.Id == id);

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

        public async Task<LessonDataModel> GetLastLesson()
        {
            var lessons = new List<LessonDataModel>();

            try
            {
                lessons = await GetMany();
                // An empty table gives a blank lesson. An exception instead leaves lessons as the
                // empty list, and LastOrDefault then returns null.
                if (lessons.Count == 0)
                {
                    return new LessonDataModel();
                }
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            // Takes the last lesson in the order the repository returned them; no sorting by date
            // is done here.
            return lessons.LastOrDefault();
        }

        public async Task<int> GetLessonCountForStudent(int studentId)
        {
            var lessons = new List<LessonDataModel>();

            try
            {
                lessons = await _repo.GetItems(x => x.StudentId == studentId);
                // A failure returns 0, which cannot be told apart from a student with no lessons.
                return lessons.Count;
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return 0;
        }

        public async Task<List<LessonDataModel>> GetAllLessonsInNextHours(int hours)
        {
            var lessons = new List<LessonDataModel>();

            try
            {
                var dateTimeFrom = DateTime.Now;
                var dateTimeTo = DateTime.Now.AddHours(hours);
                
                // Both bounds are strict. At 10:00 with hours = 24, this returns lessons starting
                // after 10:00 and before 10:00 the next day. Hours of 0 or less return nothing.
                lessons = await _repo.GetItems(x =>
                    x.StartDateTime > dateTimeFrom
                    && x.StartDateTime < dateTimeTo);
            }
            catch (Exception e)
            {
                // The error report carries the database file path.
                var dbPathFetcher = new DbPathFetcher();
                var properties = new Dictionary<string, string>()
                {
                    { "Upcoming Lessons", dbPathFetcher.GetDbPath() },
                };
                _errorTracker.TrackError(e, properties);
            }

            return lessons;
        }

        public async Task<List<LessonDataModel>> GetAllFutureLessonsForAllStudents()
        {
            var lessons = new List<LessonDataModel>();

            try
            {
                // Reaches back one hour, so at 15:00 lessons that started after 14:00 are
                // included.
                var fromDate = DateTime.Now.AddHours(-1);

                lessons = await _repo.GetItems(x => x.StartDateTime > fromDate);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return lessons;
        }

        public async Task<List<LessonDataModel>> GetAllPastLessonsForStudent(ClientDataModel student)
        {
            var lessons = new List<LessonDataModel>();

            try
            {
                var dateTimeNow = DateTime.Now;
                // Returns the given student's lessons that started before now, including one still
                // in progress.
                lessons = await _repo.GetItems(x =>
                    x.StartDateTime < dateTimeNow
                    && x.StudentId == student.Id);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return lessons;
        }

        public async Task<List<LessonDataModel>> GetPastLessons(int months)
        {
            var lessons = new List<LessonDataModel>();

            try
            {
                var dateTimeNow = DateTime.Now;
                // With months = 3, the window covers the three calendar months before now, with
                // both ends exclusive. AddMonths moves to the last day of the month when the
                // target month is shorter.
                var timeLimit = DateTime.Now.AddMonths(-months);
                lessons = await _repo.GetItems(x =>
                    x.StartDateTime > timeLimit && x.StartDateTime < dateTimeNow);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return lessons;
        }
    }
}
