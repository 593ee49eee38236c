/*
 * Supplies chart data for lesson statistics. SetChartData loads past lessons (the call passes 12)
 * and turns that one list into two point series, lesson counts and revenue, through the chart
 * point generator. The class implements INotifyPropertyChanged itself instead of deriving from
 * BaseViewModel, so its setters raise events through the local OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using Syncfusion.SfChart.XForms;
using TheInstructor.DataServices.Domain;

namespace TheInstructor.ViewModels
{
    public class StatsViewModel : INotifyPropertyChanged
    {
        private List<ChartDataPoint> _lessonsInPastCount;
        private List<ChartDataPoint> _lessonsInPastRevenue;

        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();
        private readonly IChartPointGenerator _pointsGenerator = Factory.ChartPointGenerator();

        private readonly ILessonsServices _repository = Factory.LessonsServices();

        public StatsViewModel()
        {
        }

        public async Task SetChartData()
        {
            try
            {
                _eventTracker.TrackEvent("SetChartData");
                List<LessonDataModel> past12MonthLessons = await _repository.GetPastLessons(12);
                // Both series come from the same fetched list, so they describe the same lessons.
                // If the count conversion throws, the revenue series is not set.
                LessonsInPastCount = _pointsGenerator.GetChartPointsForPastLessonsCount(past12MonthLessons);
                LessonsInPastRevenue = _pointsGenerator.GetChartPointsForPastLessonsRevenue(past12MonthLessons);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        public List<ChartDataPoint> LessonsInPastCount
        {
            get => _lessonsInPastCount;
            set
            {
                // Reference comparison: only reassigning the same list instance is skipped.
                if (Equals(_lessonsInPastCount, value))
                {
                    return;
                }

                _lessonsInPastCount = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LessonsInPastCount)));
            }
        }

        public List<ChartDataPoint> LessonsInPastRevenue
        {
            get => _lessonsInPastRevenue;
            set
            {
                if (Equals(_lessonsInPastRevenue, value))
                {
                    return;
                }

                _lessonsInPastRevenue = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LessonsInPastRevenue)));
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null reference.
            var handler = PropertyChanged;
            handler?.Invoke(this, eventArgs);
        }
    }
}
