/*
 * Builds twelve monthly chart points from past lessons, valued either by the number of lessons or
 * by their summed price. Both public methods share one routine that takes the per-month
 * aggregation as a function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.SfChart.XForms;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    /// <summary>
    /// One point a month for the last twelve months, oldest first, ending with this month.
    /// </summary>
    public class ChartPointGenerator : IChartPointGenerator
    {
        private const int Months = 12;

        public List<ChartDataPoint> GetChartPointsForPastLessonsCount(List<LessonDataModel> pastLessonsList)
        {
            return GetChartPoints(pastLessonsList, lessons => lessons.Count());
        }

        public List<ChartDataPoint> GetChartPointsForPastLessonsRevenue(List<LessonDataModel> pastLessonsList)
        {
            return GetChartPoints(pastLessonsList, lessons => lessons.Sum(x => x.Price));
        }

        private static List<ChartDataPoint> GetChartPoints(List<LessonDataModel> pastLessonsList,
            Func<IEnumerable<LessonDataModel>, double> valueOfMonth)
        {
            // Lessons are matched by year and month only, so the first of the current month serves
            // as the anchor, and AddMonths on a first-of-month never has to clamp the day.
            var thisMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Offsets i - 11 run from -11 to 0, so in March this yields April of last year through
            // March, each labelled with its short month name.
            return Enumerable.Range(0, Months)
                .Select(i => thisMonth.AddMonths(i - Months + 1))
                .Select(month => new ChartDataPoint(month.ToString("MMM"),
                    valueOfMonth(pastLessonsList.Where(x =>
                        x.StartDateTime.Year == month.Year && x.StartDateTime.Month == month.Month))))
                .ToList();
        }
    }
}
