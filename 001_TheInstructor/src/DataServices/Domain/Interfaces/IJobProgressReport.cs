/*
 * Declares the contract for a record of per-topic driving scores, with one integer per topic and
 * names grouped by prefixes such as Mspgl, Roundabouts, DefensiveDriving and Progress.
 * JobProgressReport implements it. The separate ProgressReport table covers the same topics under
 * underscored names and adds a student id, so the two types cannot be mapped onto each other by
 * property name alone.
 */
using TheInstructor.DataServices.Domain.Interfaces;

namespace DataServices.Domain.Interfaces;

public interface IJobProgressReport
{
    /// <summary>
    /// Every member is a plain int with no range enforced here, so the meaning of a value is left
    /// to callers.
    /// </summary>
    int Cockpitdrills { get; set; }
    int Controls { get; set; }
    int MovingOff { get; set; }
    int Stopping { get; set; }
    int NormalDrivingPosition { get; set; }
    int ChangingGear { get; set; }
    int Steering { get; set; }
    int Coordination { get; set; }
    int MisrrorsVisionAndUse { get; set; }
    int UseOfSignals { get; set; }
    int MspglMirrors { get; set; }
    int MspglSignal { get; set; }
    int MspglPosition { get; set; }
    int MspglSpeed { get; set; }
    int MspglGear { get; set; }
    int MspglLook { get; set; }
    int ApproachingJunctionsTurningLeft { get; set; }
    int ApproachingJunctionsTurningRight { get; set; }
    int EmergingAtJunctionsTurningLeft { get; set; }
    int EmergingAtJunctionsTurningRight { get; set; }
    int EmergencyStopSkiddingAndAbs { get; set; }
    int CrossroadsApproaching { get; set; }
    int CrossroadsEmerging { get; set; }
    int RoundaboutsTurningLeft { get; set; }
    int RoundaboutsTurningRight { get; set; }
    int RoundaboutsRoadAhead { get; set; }
    int DefensiveDrivingMeetingTraffic { get; set; }
    int DefensiveDrivingCrossingTraffic { get; set; }
    int DefensiveDrivingPedestrianCrossing { get; set; }
    int DefensiveDrivingUseOfSpeed { get; set; }
    int DefensiveDrivingTrafficLights { get; set; }
    int DefensiveDrivingDrivingInTheDark { get; set; }
    int DefensiveDrivingWeatherConditions { get; set; }
    /// <summary>
    /// The Manoeuvre prefixes appear exactly as written, and implementations must match these names
    /// character for character.
    /// </summary>
    int ManoeuvresStaightReversing { get; set; }
    int ManoeuvreUpDownHillStarts { get; set; }
    int PullingUpOntheRightAndReverseObservation { get; set; }
    int PullingUpOntheRightAndReverseControl { get; set; }
    int ParallelParkingObservation { get; set; }
    int ParallelParkingControl { get; set; }
    int ForwardBayParkingObservation { get; set; }
    int ForwardBayParkingControl { get; set; }
    int ReverseBayParkingObservation { get; set; }
    int ReverseBayParkingControl { get; set; }
    int ProgressDualCarrigeways { get; set; }
    int ProgressOvertaking { get; set; }
    int ProgressCountryroads { get; set; }
    int ProgressSatNav { get; set; }
    int ProgressFollowingSigns { get; set; }
    int ProgressShowMeTellme { get; set; }
}
