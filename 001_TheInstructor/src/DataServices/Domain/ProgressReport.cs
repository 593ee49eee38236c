/*
 * Defines the ProgressReport SQLite table, in which each row holds integer topic scores for a
 * student. Each row is keyed by an autoincrementing Id and linked to the student through
 * StrudentId. It declares its own key instead of inheriting CommonDataModel, and its underscored
 * names mean it shares topics but not names with JobProgressReport.
 */
using SQLite;

namespace DataServices.Domain;

public class ProgressReport
{
    /// <summary>
    /// With PrimaryKey and AutoIncrement, sqlite-net assigns Id on insert and writes the generated
    /// value back into the object. New rows should therefore leave Id at 0.
    /// </summary>
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    /// <summary>
    /// This is the only link from a report to a student, and nothing here checks that the student
    /// exists or limits a student to one report.
    /// </summary>
    public int StrudentId { get; set; }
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
    /// <summary>
    /// Underscored names become the column names verbatim, so queries and mappings must use them as
    /// written.
    /// </summary>
    public int Mspgl_Mirrors { get; set; }
    public int Mspgl_Signal { get; set; }
    public int Mspgl_Position { get; set; }
    public int Mspgl_Speed { get; set; }
    public int Mspgl_Gear { get; set; }
    public int Mspgl_Look { get; set; }
    public int ApproachingJunctions_TurningLeft { get; set; }
    public int ApproachingJunctions_TurningRight { get; set; }
    public int EmergingAtJunctions_TurningLeft { get; set; }
    public int EmergingAtJunctions_TurningRight { get; set; }
    public int EmergencyStop_SkiddingAndAbs { get; set; }
    public int Crossroads_Approaching { get; set; }
    public int Crossroads_Emerging { get; set; }
    public int Roundabouts_TurningLeft { get; set; }
    public int Roundabouts_TurningRight { get; set; }
    public int Roundabouts_RoadAhead { get; set; }
    public int DefensiveDriving_MeetingTraffic { get; set; }
    public int DefensiveDriving_CrossingTraffic { get; set; }
    public int DefensiveDriving_PedestrianCrossing { get; set; }
    public int DefensiveDriving_UseOfSpeed { get; set; }
    public int DefensiveDriving_TrafficLights { get; set; }
    public int DefensiveDriving_DrivingInTheDark { get; set; }
    public int DefensiveDriving_WeatherConditions { get; set; }
    public int Manovers_StaightReversing { get; set; }
    public int Manovers_UpDownHillStarts { get; set; }
    public int PullingUpOntheRightAndReverse_Observation { get; set; }
    public int PullingUpOntheRightAndReverse_Control { get; set; }
    public int ParallelParking_Observation { get; set; }
    public int ParallelParking_Control { get; set; }
    public int ForwardBayParking_Observation { get; set; }
    public int ForwardBayParking_Control { get; set; }
    public int ReverseBayParking_Observation { get; set; }
    public int ReverseBayParking_Control { get; set; }
    public int Progress_DualCarrigeways { get; set; }
    public int Progress_Overtaking { get; set; }
    public int Progress_Countryroads { get; set; }
    public int Progress_satNav { get; set; }
    public int Progress_FollowingSigns { get; set; }
    public int Progress_ShowMeTellme { get; set; }
}
