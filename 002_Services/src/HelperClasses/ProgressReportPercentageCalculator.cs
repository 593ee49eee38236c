/*
 * Turns a progress report into one overall percentage. The report's 49 skill scores are gathered
 * into a list and summed. The sum is divided by the maximum possible total of 10 points per skill,
 * scaled to 100 and rounded to a whole number. Any exception, such as one from a null report, is
 * tracked and gives 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataServices.Domain;
using TheInstructor.DataServices.Domain;

namespace Services.HelperClasses
{
    public class ProgressReportPercentageCalculator : IProgressReportPercentageCalculator
    {
        private readonly IErrorTracker _errorTracker = new ErrorTracker();
        private readonly IEventTracker _eventTracker = new EventTracker();


        public double GetProgressPercentage(ProgressReport progressReport)
        {
            try
            {
                // List order does not affect the result; only the count and sum of the list do.
                var items = GetProgressReportItemsList(progressReport);

                return GetPercentage(items);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }

            return 0.0;
        }

        private double GetPercentage(List<int> items)
        {
            // With the 49 items listed below, the denominator is 490. The decimal cast keeps the
            // division below from being integer division, which would floor to 0 for any total
            // under 490.
            var denom = items.Count * (decimal) 10;

            // For example, scores of 5 everywhere give 245 / 490 * 100 = 50, and a total of 300
            // gives 61.22..., which rounds to 61.
            var percentage = items.Sum(x => x) / denom * 100;

            // The result is rounded as a decimal and then cast to double. It stays between 0 and
            // 100 when every score is between 0 and 10.
            return (double) Math.Round(percentage);
        }

        /// <summary>
        /// Adding or removing a skill here changes the denominator automatically, since it comes
        /// from the list count. Each entry is treated as scored out of 10.
        /// </summary>
        private List<int> GetProgressReportItemsList(ProgressReport progressReport)
        {
            return new List<int>()
            {
                progressReport.Cockpitdrills,
                progressReport.Controls,
                progressReport.MovingOff,
                progressReport.Stopping,
                progressReport.NormalDrivingPosition,
                progressReport.ChangingGear,
                progressReport.Steering,
                progressReport.Coordination,
                progressReport.MisrrorsVisionAndUse,
                progressReport.UseOfSignals,
                progressReport.Mspgl_Mirrors,
                progressReport.Mspgl_Signal,
                progressReport.Mspgl_Position,
                progressReport.Mspgl_Speed,
                progressReport.Mspgl_Gear,
                progressReport.Mspgl_Look,
                progressReport.ApproachingJunctions_TurningLeft,
                progressReport.ApproachingJunctions_TurningRight,
                progressReport.EmergingAtJunctions_TurningLeft,
                progressReport.EmergingAtJunctions_TurningRight,
                progressReport.EmergencyStop_SkiddingAndAbs,
                progressReport.Crossroads_Approaching,
                progressReport.Crossroads_Emerging,
                progressReport.Roundabouts_TurningLeft,
                progressReport.Roundabouts_TurningRight,
                progressReport.Roundabouts_RoadAhead,
                progressReport.DefensiveDriving_MeetingTraffic,
                progressReport.DefensiveDriving_CrossingTraffic,
                progressReport.DefensiveDriving_PedestrianCrossing,
                progressReport.DefensiveDriving_UseOfSpeed,
                progressReport.DefensiveDriving_TrafficLights,
                progressReport.DefensiveDriving_DrivingInTheDark,
                progressReport.DefensiveDriving_WeatherConditions,
                progressReport.Manovers_StaightReversing,
                progressReport.Manovers_UpDownHillStarts,
                progressReport.PullingUpOntheRightAndReverse_Observation,
                progressReport.PullingUpOntheRightAndReverse_Control,
                progressReport.ParallelParking_Observation,
                progressReport.ParallelParking_Control,
                progressReport.ForwardBayParking_Observation,
                progressReport.ForwardBayParking_Control,
                progressReport.ReverseBayParking_Observation,
                progressReport.ReverseBayParking_Control,
                progressReport.Progress_DualCarrigeways,
                progressReport.Progress_Overtaking,
                progressReport.Progress_Countryroads,
                progressReport.Progress_satNav,
                progressReport.Progress_FollowingSigns,
                progressReport.Progress_ShowMeTellme
            };
        }
    }
}
