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


        /// <summary>
        /// Worked example: 49 items scored 0 to 10 and summing to 245 give 245 / 490 * 100, which
        /// is 50. On any error the result is 0.
        /// </summary>
        public double GetProgressPercentage(ProgressReport progressReport)
        {
            try
            {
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
            // decimal keeps the division exact before rounding. Math.Round on decimal rounds
            // halves to the nearest even number.
            var denom = items.Count * (decimal) 10;

            var val = items.Sum(x => x) / denom * 100;

            var val2 = (double) Math.Round(val);

            return val2;
        }

        /// <summary>
        /// The list must keep exactly these 49 items, because its count sets the denominator.
        /// Adding or removing a field changes every percentage.
        /// </summary>
        private List<int> GetProgressReportItemsList(ProgressReport progressReport)
        {
            var injp = progressReport;
            
            return new List<int>()
            {
                injp.Cockpitdrills,
                injp.Controls,
                injp.MovingOff,
                injp.Stopping,
                injp.NormalDrivingPosition,
                injp.ChangingGear,
                injp.Steering,
                injp.Coordination,
                injp.MisrrorsVisionAndUse,
                injp.UseOfSignals,
                injp.Mspgl_Mirrors,
                injp.Mspgl_Signal,
                injp.Mspgl_Position,
                injp.Mspgl_Speed,
                injp.Mspgl_Gear,
                injp.Mspgl_Look,
                injp.ApproachingJunctions_TurningLeft,
                injp.ApproachingJunctions_TurningRight,
                injp.EmergingAtJunctions_TurningLeft,
                injp.EmergingAtJunctions_TurningRight,
                injp.EmergencyStop_SkiddingAndAbs,
                injp.Crossroads_Approaching,
                injp.Crossroads_Emerging,
                injp.Roundabouts_TurningLeft,
                injp.Roundabouts_TurningRight,
                injp.Roundabouts_RoadAhead,
                injp.DefensiveDriving_MeetingTraffic,
                injp.DefensiveDriving_CrossingTraffic,
                injp.DefensiveDriving_PedestrianCrossing,
                injp.DefensiveDriving_UseOfSpeed,
                injp.DefensiveDriving_TrafficLights,
                injp.DefensiveDriving_DrivingInTheDark,
                injp.DefensiveDriving_WeatherConditions,
                injp.Manovers_StaightReversing,
                injp.Manovers_UpDownHillStarts,
                injp.PullingUpOntheRightAndReverse_Observation,
                injp.PullingUpOntheRightAndReverse_Control,
                injp.ParallelParking_Observation,
                injp.ParallelParking_Control,
                injp.ForwardBayParking_Observation,
                injp.ForwardBayParking_Control,
                injp.ReverseBayParking_Observation,
                injp.ReverseBayParking_Control,
                injp.Progress_DualCarrigeways,
                injp.Progress_Overtaking,
                injp.Progress_Countryroads,
                injp.Progress_satNav,
                injp.Progress_FollowingSigns,
                injp.Progress_ShowMeTellme
            };
        }
    }
}
