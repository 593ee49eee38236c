/*
 * Computes lesson statistics for one student: two totals plus two chart series. It implements
 * INotifyPropertyChanged itself and raises events with the shared instances from
 * PropertyChangedEventArgsCache. The constructor only stores the student; SetStats must be called
 * to fetch the student's past lessons once and feed that same list to the totals and both chart
 * generators.
 */
using System.Collections.Generic;
using System.Linq;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using Syncfusion.SfChart.XForms;
using TheInstructor.DataServices.Domain;

namespace TheInstructor.ViewModels
{
    public class StudentStatsViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly IChartPointGenerator _pointsGenerator = Factory.ChartPointGenerator();
        private readonly ILessonsServices _repository = Factory.LessonsServices();

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setting Student here raises PropertyChanged before any handler can be attached, so it
        /// reaches no one.
        /// </summary>
        public StudentStatsViewModel(ClientDataModel student)
        {
            Student = student;
        }

        private ClientDataModel _student;

        public ClientDataModel Student
        {
            get => _student;
            set
            {
                if (Equals(_student, value))
                    return;

                _student = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Student);
            }
        }

        /// <summary>
        /// Async void, so callers cannot await it or see its exceptions; a failed fetch leaves the
        /// totals and charts at their previous values, 0 and null at first.
        /// </summary>
        public async void SetStats()
        {
            try
            {
                var allLessons = await _repository.GetAllPastLessonsForStudent(Student);
                // For three past lessons priced 20, 25 and 30, TotalLessonCount becomes 3 and
                // TotalRevenue 75; an empty list gives 0 and 0.
                TotalLessonCount = allLessons.Count;
                TotalRevenue = allLessons.Sum(x => x.Price);
                // Each chart setter has its own try, so a failure building one series does not
                // stop the other from being set.
                SetMonthlyGraphTotalRevenue(allLessons);
                SetMonthlyGraphLessonsInPastCount(allLessons);
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        private List<ChartDataPoint> _lessonsInPastRevenue;
        public List<ChartDataPoint> LessonsInPastRevenue
        {
            get => _lessonsInPastRevenue;
            set
            {
                // Equals on a List compares references, so every newly generated list notifies
                // even when its points equal the old ones.
                if (Equals(_lessonsInPastRevenue, value))
                    return;

                _lessonsInPastRevenue = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.LessonsInPastRevenue);
            }
        }

        private void SetMonthlyGraphTotalRevenue(List<LessonDataModel> lessons)
        {
            try
            {
                _eventTracker.TrackEvent("LessonsInPastRevenue");
                
                LessonsInPastRevenue = _pointsGenerator.GetChartPointsForPastLessonsRevenue(lessons);
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        private List<ChartDataPoint> _lessonsInPastCount;
        public List<ChartDataPoint> LessonsInPastCount
        {
            get => _lessonsInPastCount;
            set
            {
                if (Equals(_lessonsInPastCount, value))
                    return;

                _lessonsInPastCount = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.LessonsInPastCount);
            }
        }

        private void SetMonthlyGraphLessonsInPastCount(List<LessonDataModel> lessons)
        {
            try
            {
                _eventTracker.TrackEvent("SetMontlyGraphLessonsInPastCount");
                
                LessonsInPastCount = _pointsGenerator.GetChartPointsForPastLessonsCount(lessons);
            }
            catch (System.Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }
        
        private int _totalLessonCount = 0;
        public int TotalLessonCount
        {
            get => _totalLessonCount;
            set
            {
                if (_totalLessonCount == value)
                    return;

                _totalLessonCount = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.TotalLessonCount);
            }
        }
        
        private double _totalRevenue = 0;
        public double TotalRevenue
        {
            get => _totalRevenue;
            set
            {
                // Exact double comparison: any difference in the sum, however small, raises a
                // notification.
                if (_totalRevenue == value)
                    return;

                _totalRevenue = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.TotalRevenue);
            }
        }

        /// <summary>
        /// Takes a ready-made args instance so the cached objects are reused for every
        /// notification.
        /// </summary>
        protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
