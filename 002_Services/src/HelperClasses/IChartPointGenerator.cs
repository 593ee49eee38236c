/*
 * Declares two operations that turn a list of past lessons into Syncfusion chart data points, one
 * for lesson counts and one for revenue.
 */
using System.Collections.Generic;
using Syncfusion.SfChart.XForms;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public interface IChartPointGenerator
    {
        List<ChartDataPoint> GetChartPointsForPastLessonsCount(List<LessonDataModel> pastLessonsList);
        List<ChartDataPoint> GetChartPointsForPastLessonsRevenue(List<LessonDataModel> pastLessonsList);
    }
}
