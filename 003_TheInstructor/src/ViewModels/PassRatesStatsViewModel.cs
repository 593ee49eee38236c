/*
 * Computes pass-rate figures: the total number of passed students, how many passed within the past
 * year, and the average lesson count for that recent group. SetPassRatesStats fetches the passed
 * students once and derives all three values from that list. Each value is published through a
 * change-notifying property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using TheInstructor.DataServices.Domain;

namespace TheInstructor.ViewModels
{
    public class PassRatesStatsViewModel : BaseViewModel
    {
        private double _lastTwelveMonthAverageLessonCount;
        private int _studentsPassedInLastTwelveMonths;
        private int _numberOfPassedStudents;
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly IAverageLessonCountCalculator _averageCalculator = Factory.AverageLessonCountCalculator();
        private readonly IClientsServices _clientRepository = Factory.ClientsServices();

        public PassRatesStatsViewModel()
        {
        }

        public double LastTwelveMonthAverageLessonCount
        {
            get => _lastTwelveMonthAverageLessonCount;
            set
            {
                // Exact double comparison, so any different value, however small the gap,
                // notifies.
                if (_lastTwelveMonthAverageLessonCount == value)
                {
                    return;
                }

                _lastTwelveMonthAverageLessonCount = value;
                OnPropertyChanged(nameof(LastTwelveMonthAverageLessonCount));
            }
        }

        public async Task<bool> SetPassRatesStats()
        {
            try
            {
                _eventTracker.TrackEvent("SetPassRatesStats");
                //all passed students
                List<ClientDataModel> passedStudents = await _clientRepository.GetPassedStudents();

                // Set before the later steps. If filtering or averaging throws, this count is
                // already published while the other two keep their previous values.
                NumberOfPassedStudents = passedStudents.Count;

                //passed in last twelve months
                DateTime timeLimit = DateTime.Now.AddYears(-1);
                // Keeps only passes strictly later than one year before now, so a pass exactly at
                // the limit is left out. Example: 10 passed students, of whom 4 have pass dates
                // inside the last year, give NumberOfPassedStudents 10 and
                // StudentsPassedInLastTwelveMonths 4.
                List<ClientDataModel> passedStudentsForX = passedStudents
                    .Where(x => x.PassDate > timeLimit)
                    .ToList();

                StudentsPassedInLastTwelveMonths = passedStudentsForX.Count;

                // The average is taken only over the recent group, 4 students in the example
                // above, not over all passed students.
                LastTwelveMonthAverageLessonCount = await _averageCalculator.GetAverageLessonsCount(passedStudentsForX);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            // Returns true whether or not an exception was caught; errors go only to the error
            // tracker.
            return true;
        }

        public int StudentsPassedInLastTwelveMonths
        {
            get => _studentsPassedInLastTwelveMonths;
            set
            {
                if (_studentsPassedInLastTwelveMonths == value)
                {
                    return;
                }

                _studentsPassedInLastTwelveMonths = value;
                OnPropertyChanged(nameof(StudentsPassedInLastTwelveMonths));
            }
        }

        public int NumberOfPassedStudents
        {
            get => _numberOfPassedStudents;
            set
            {
                if (_numberOfPassedStudents == value)
                {
                    return;
                }

                _numberOfPassedStudents = value;
                OnPropertyChanged(nameof(NumberOfPassedStudents));
            }
        }
    }

    class StudentLessonCount
    {
        public int NumberOfLessons { get; set; }
    }
}
