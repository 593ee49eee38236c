/*
 * Stores one row of topic scores in the JobProgressReport SQLite table, which SQLiteHelper creates
 * and clears. Its Id primary key comes from CommonDataModel and is autoincremented. Unlike
 * ProgressReport, it has no student or job column, so this row itself holds no link to either.
 * Each int property becomes one integer column named after the property, and every value starts at
 * 0 in a new instance.
 */
using DataServices.Domain.Interfaces;
using SQLite;
using TheInstructor.DataServices.Domain;

namespace DataServices.Domain;
/// <summary>
/// Inheriting CommonDataModel supplies the autoincrementing Id key, and implementing
/// IJobProgressReport requires every property name below to match the interface exactly.
/// </summary>
public class JobProgressReport : CommonDataModel, IJobProgressReport
{
    /// <summary>
    /// Property names are the column names. Renaming one makes CreateTableAsync add a new empty
    /// column, while the old column and its data stay behind in existing databases.
    /// </summary>
    public int Cockpitdrills { get; set; }
    public int Controls { get; set; }
    public int MovingOff { get; set; }
    public int Stopping { get; set; }
    public int NormalDrivingPosition { get; set; }
    public int ChangingGear { get; set; }
    public int Steering { get; set; }
    public int Coordination { get; set; }
    public int MisrrorsVisionAndUse { get; set; }
    public int UseOfSignals { get; set; }
    public int MspglMirrors { get; set; }
    public int MspglSignal { get; set; }
    public int MspglPosition { get; set; }
    public int MspglSpeed { get; set; }
    public int MspglGear { get; set; }
    public int MspglLook { get; set; }
    public int ApproachingJunctionsTurningLeft { get; set; }
    public int ApproachingJunctionsTurningRight { get; set; }
    public int EmergingAtJunctionsTurningLeft { get; set; }
    public int EmergingAtJunctionsTurningRight { get; set; }
    public int EmergencyStopSkiddingAndAbs { get; set; }
    public int CrossroadsApproaching { get; set; }
    public int CrossroadsEmerging { get; set; }
    public int RoundaboutsTurningLeft { get; set; }
    public int RoundaboutsTurningRight { get; set; }
    public int RoundaboutsRoadAhead { get; set; }
    public int DefensiveDrivingMeetingTraffic { get; set; }
    public int DefensiveDrivingCrossingTraffic { get; set; }
    public int DefensiveDrivingPedestrianCrossing { get; set; }
    public int DefensiveDrivingUseOfSpeed { get; set; }
    public int DefensiveDrivingTrafficLights { get; set; }
    public int DefensiveDrivingDrivingInTheDark { get; set; }
    public int DefensiveDrivingWeatherConditions { get; set; }
    public int ManoeuvresStaightReversing { get; set; }
    public int ManoeuvreUpDownHillStarts { get; set; }
    public int PullingUpOntheRightAndReverseObservation { get; set; }
    public int PullingUpOntheRightAndReverseControl { get; set; }
    public int ParallelParkingObservation { get; set; }
    public int ParallelParkingControl { get; set; }
    public int ForwardBayParkingObservation { get; set; }
    public int ForwardBayParkingControl { get; set; }
    public int ReverseBayParkingObservation { get; set; }
    public int ReverseBayParkingControl { get; set; }
    public int ProgressDualCarrigeways { get; set; }
    public int ProgressOvertaking { get; set; }
    public int ProgressCountryroads { get; set; }
    public int ProgressSatNav { get; set; }
    public int ProgressFollowingSigns { get; set; }
    public int ProgressShowMeTellme { get; set; }
}
