/*
 * Backs a page that shows and edits one student's progress report, which holds many integer
 * ratings plus a free-text note per section. The constructor stores the student id, installs an
 * empty ProgressReport and starts SetDefaults. SetDefaults loads the student's report, creating
 * and re-reading one if none exists, then starts SetSections, which fetches each section note and
 * finally computes PercentageProgress. Each rating property reads and writes straight through to
 * the shared ProgressReport object, and a change recalculates the percentage and starts a
 * background save of the whole report. The AddNoteSection command opens a note-entry page for a
 * named section, and failures on these paths go to the error tracker rather than to the caller.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using DataServices.Domain;
using Services.HelperClasses;
using Services.HelperClassesForDataServices;
using Xamarin.Forms;

using Application = Xamarin.Forms.Application;

using TheInstructor.Views;

namespace TheInstructor.ViewModels
{
    /// <summary>
    /// Every setter in this class stores its value and then raises OnPropertyChanged by property
    /// name, so bound views re-read the getter.
    /// </summary>
    public class ClientPerformancePageViewModel : BaseViewModel
    {
        /// <summary>
        /// The helpers are obtained from Factory once, when the view model is constructed, and are
        /// kept for its lifetime.
        /// </summary>
        private readonly IErrorTracker _errorTracker = Factory.ErrorTracker();
        private readonly IEventTracker _eventTracker = Factory.EventTracker();

        /// <summary>
        /// Turns the current ProgressReport into the number exposed as PercentageProgress, and is
        /// used only by SetPercentageProgress.
        /// </summary>
        private readonly IProgressReportPercentageCalculator _percentageCalculator =
            Factory.ProgressReportPercentageCalculator();

        /// <summary>
        /// Loads and stores reports by student id. SetDefaults uses it to load or create a report,
        /// and SaveProgressReport uses it in the background after each rating change.
        /// </summary>
        private readonly IProgressReportsServices _repository =
            Factory.ProgressReportServices();

        /// <summary>
        /// Returns the note text for a section name and student id. SetSections calls it once per
        /// section.
        /// </summary>
        private readonly ISectionNoteFetcher _sectionNoteFetcher =
            Factory.SectionNoteFetcher();

        /// <summary>
        /// Id of the student shown. The constructor sets it, and SetDefaults and AddNoteSection
        /// read it.
        /// </summary>
        private int _studentId;
        /// <summary>
        /// Shared report that every rating getter and setter reads through. The rating setters
        /// mutate this object rather than replacing it.
        /// </summary>
        private ProgressReport _progressReport;
        /// <summary>
        /// Backing value for PercentageProgress, which holds whatever the calculator last returned
        /// and keeps its default of 0 until the first calculation succeeds.
        /// </summary>
        private double _percentageProgress;
        /// <summary>
        /// Note text per section, filled by SetSections. Each stays null until loaded, which keeps
        /// its Visibility flag false.
        /// </summary>
        private string sectionBasic;
        private string sectionMspgl;
        private string sectionRoundabouts;
        private string sectionDefensiveDriving;
        private string sectionManovers;
        private string sectionPullingUpOnRight;
        private string sectionParralelParking;
        private string sectionForwardBayPark;
        private string sectionReverseBayPark;
        private string sectionProgress;
        private string sectionCrossRoads;
        private string sectionEmergingAtJunctions;
        private string sectionApproachingJunctions;
        private string sectionEmergencyStop;

        /// <summary>
        /// Raises a change only when the id differs. Setting it does not reload the report; loading
        /// happens in SetDefaults.
        /// </summary>
        public int StudentId
        {
            get => _studentId;
            set
            {
                if (_studentId == value) return;

                _studentId = value;

                OnPropertyChanged(nameof(StudentId));
            }
        }

        /// <summary>
        /// The order of these steps matters. StudentId must be set before SetDefaults reads it, and
        /// ProgressReport gets an empty instance first so the rating getters have an object to read
        /// while loading runs.
        /// </summary>
        public ClientPerformancePageViewModel(int studentId)
        {
            StudentId = studentId;
            ProgressReport = new ProgressReport();
            // Created before loading starts so the command is usable at once. Its string parameter
            // becomes the section name passed to AddNoteSection.
            AddNoteSectionCommand = new Command<string>(AddNoteSection);

            // The returned Task is not awaited, so the constructor returns while loading is still
            // in progress. Bindings first show the empty report's values and refresh once
            // ProgressReport is replaced.
            SetDefaults();
        }

        /// <summary>
        /// Loads the student's report, or creates one if none exists. For example, when there is no
        /// stored report, GetByStudentId returns null, a new report carrying only the student id is
        /// saved, and the report is read back by id. Any exception leaves ProgressReport as it was
        /// and is tracked.
        /// </summary>
        public async Task SetDefaults()
        {
            try
            {
                _eventTracker.TrackEvent("SetDefaults");

                var progressReport = await _repository.GetByStudentId(StudentId);

                if (progressReport == null)
                {
                    await _repository.SaveProgressReport(new ProgressReport()
                    {
                        StrudentId = StudentId
                    });

                    // Reads back after the save so ProgressReport is the instance the repository
                    // returns by id rather than the locally built one.
                    var newProgressReport = await _repository.GetByStudentId(StudentId);

                    ProgressReport = newProgressReport;
                }
                else
                    ProgressReport = progressReport;

                // Runs only after ProgressReport is assigned because SetSections reads its
                // StrudentId. It is async void, so SetDefaults completes before the notes arrive.
                SetSections();
            }
            catch (Exception e)
            {
                // A failure in loading, creating or re-reading ends here, and the page keeps
                // showing whichever report was assigned before.
                _errorTracker.TrackError(e);
            }
        }

        /// <summary>
        /// Replacing the report raises a change for each rating property in the Properties region,
        /// because their getters read through this object and bindings would otherwise keep the old
        /// values. PercentageProgress is not recomputed here; SetSections does that after the notes
        /// load.
        /// </summary>
        public ProgressReport ProgressReport
        {
            get => _progressReport;
            set
            {
                // When the incoming report is equal per Equals, nothing is stored and no
                // notification is raised.
                if (Equals(_progressReport, value)) return;

                _progressReport = value;

                OnPropertyChanged(nameof(Cockpitdrills));
                OnPropertyChanged(nameof(Controls));
                OnPropertyChanged(nameof(MovingOff));
                OnPropertyChanged(nameof(Stopping));
                OnPropertyChanged(nameof(NormalDrivingPosition));
                OnPropertyChanged(nameof(ChangingGear));
                OnPropertyChanged(nameof(Steering));
                OnPropertyChanged(nameof(Coordination));
                OnPropertyChanged(nameof(MisrrorsVisionAndUse));
                OnPropertyChanged(nameof(UseOfSignals));
                OnPropertyChanged(nameof(Mspgl_Mirrors));
                OnPropertyChanged(nameof(Mspgl_Signal));
                OnPropertyChanged(nameof(Mspgl_Position));
                OnPropertyChanged(nameof(Mspgl_Speed));
                OnPropertyChanged(nameof(Mspgl_Gear));
                OnPropertyChanged(nameof(Mspgl_Look));
                OnPropertyChanged(nameof(ApproachingJunctions_TurningLeft));
                OnPropertyChanged(nameof(ApproachingJunctions_TurningRight));
                OnPropertyChanged(nameof(EmergingAtJunctions_TurningLeft));
                OnPropertyChanged(nameof(EmergingAtJunctions_TurningRight));
                OnPropertyChanged(nameof(EmergencyStop_SkiddingAndAbs));
                OnPropertyChanged(nameof(Crossroads_Approaching));
                OnPropertyChanged(nameof(Crossroads_Emerging));
                OnPropertyChanged(nameof(Roundabouts_TurningLeft));
                OnPropertyChanged(nameof(Roundabouts_TurningRight));
                OnPropertyChanged(nameof(Roundabouts_RoadAhead));
                OnPropertyChanged(nameof(DefensiveDriving_MeetingTraffic));
                OnPropertyChanged(nameof(DefensiveDriving_CrossingTraffic));
                OnPropertyChanged(nameof(DefensiveDriving_PedestrianCrossing));
                OnPropertyChanged(nameof(DefensiveDriving_UseOfSpeed));
                OnPropertyChanged(nameof(DefensiveDriving_TrafficLights));
                OnPropertyChanged(nameof(DefensiveDriving_DrivingInTheDark));
                OnPropertyChanged(nameof(DefensiveDriving_WeatherConditions));
                OnPropertyChanged(nameof(Manovers_StaightReversing));
                OnPropertyChanged(nameof(Manovers_UpDownHillStarts));
                OnPropertyChanged(nameof(PullingUpOntheRightAndReverse_Observation));
                OnPropertyChanged(nameof(PullingUpOntheRightAndReverse_Control));
                OnPropertyChanged(nameof(ParallelParking_Observation));
                OnPropertyChanged(nameof(ParallelParking_Control));
                OnPropertyChanged(nameof(ForwardBayParking_Observation));
                OnPropertyChanged(nameof(ForwardBayParking_Control));
                OnPropertyChanged(nameof(ReverseBayParking_Observation));
                OnPropertyChanged(nameof(Progress_DualCarrigeways));
                OnPropertyChanged(nameof(Progress_Overtaking));
                OnPropertyChanged(nameof(Progress_Countryroads));
                OnPropertyChanged(nameof(Progress_satNav));
                OnPropertyChanged(nameof(Progress_FollowingSigns));
                OnPropertyChanged(nameof(Progress_ShowMeTellme));
                OnPropertyChanged(nameof(ReverseBayParking_Control));
                // Raised after the ratings, so listeners to ProgressReport itself see the new
                // object with its dependents already notified.
                OnPropertyChanged(nameof(ProgressReport));
            }
        }

        /// <summary>
        /// Executes AddNoteSection with the command's string parameter as the section name.
        /// </summary>
        public ICommand AddNoteSectionCommand { get; }

        /// <summary>
        /// Declared async void because Command&lt;string&gt; takes an Action&lt;string&gt;. Nothing
        /// awaits it, so navigation errors are caught and tracked here instead of escaping.
        /// </summary>
        private async void AddNoteSection(string sectionName)
        {
            try
            {
                _eventTracker.TrackEvent("AddNoteSection");
                
                // Builds the note-entry page for this student and the given section. Nothing in
                // this class re-runs SetSections afterwards; within this class, SetSections is
                // called only from SetDefaults.
                var sectionCommentForm = new ProgressReportSectionComment(StudentId, sectionName);

                // Pushes onto the navigation stack of the application's current main page, so the
                // note page appears on top of it.
                await Application.Current.MainPage.Navigation.PushAsync(sectionCommentForm);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        /// <summary>
        /// Each rating setter calls this after writing its value. The percentage is computed first
        /// and synchronously from the in-memory report, so the display updates at once. Then a save
        /// of the whole report, not just the changed field, is started.
        /// </summary>
        internal void SaveProgressReport()
        {
            SetPercentageProgress();

            // The started task is discarded: nothing waits for the save or inspects its result.
            // Several quick changes each start their own save of the same shared object.
            Task.Factory.StartNew(() => { _repository.SaveProgressReport(ProgressReport); });
        }

        /// <summary>
        /// Tracks an event on every call, so every rating change and every load that reaches this
        /// point logs one. If the calculator throws, the error is tracked and PercentageProgress
        /// keeps its previous value.
        /// </summary>
        private void SetPercentageProgress()
        {
            try
            {
                _eventTracker.TrackEvent("SetPercentageProgress");
                
                PercentageProgress = _percentageCalculator.GetProgressPercentage(ProgressReport);
            }
            catch (Exception e)
            {
                _errorTracker.TrackError(e);
            }
        }

        #region Properties

        /// <summary>
        /// Shows the pattern that every rating property below follows: compare through the getter,
        /// write into ProgressReport, save, then notify. For example, changing Steering from 2 to 3
        /// reads 2, stores 3, recalculates PercentageProgress, starts a save and raises the change.
        /// Setting 3 again returns at the comparison with no save and no event.
        /// </summary>
        public int Cockpitdrills
        {
            get => ProgressReport.Cockpitdrills;
            set
            {
                // Skipping equal values means an assignment that changes nothing costs no save, no
                // percentage event and no notification.
                if (Cockpitdrills == value) return;

                ProgressReport.Cockpitdrills = value;

                // The save runs before the notification, so PercentageProgress is already updated
                // when listeners react to this change.
                SaveProgressReport();

                OnPropertyChanged(nameof(Cockpitdrills));
            }
        }

        public int Controls
        {
            get => ProgressReport.Controls;
            set
            {
                if (Controls == value) return;

                ProgressReport.Controls = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Controls));
            }
        }

        public int MovingOff
        {
            get => ProgressReport.MovingOff;
            set
            {
                if (MovingOff == value) return;

                ProgressReport.MovingOff = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(MovingOff));
            }
        }

        public int Stopping
        {
            get => ProgressReport.Stopping;
            set
            {
                if (Stopping == value) return;

                ProgressReport.Stopping = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Stopping));
            }
        }

        /// <summary>
        /// The getter dereferences ProgressReport, so every rating property needs it to be
        /// non-null. The constructor assigns an instance before loading starts.
        /// </summary>
        public int NormalDrivingPosition
        {
            get => ProgressReport.NormalDrivingPosition;
            set
            {
                if (NormalDrivingPosition == value) return;

                ProgressReport.NormalDrivingPosition = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(NormalDrivingPosition));
            }
        }

        public int ChangingGear
        {
            get => ProgressReport.ChangingGear;
            set
            {
                if (ChangingGear == value) return;

                ProgressReport.ChangingGear = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(ChangingGear));
            }
        }

        public int Steering
        {
            get => ProgressReport.Steering;
            set
            {
                if (Steering == value) return;

                ProgressReport.Steering = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Steering));
            }
        }

        public int Coordination
        {
            get => ProgressReport.Coordination;
            set
            {
                if (Coordination == value) return;

                ProgressReport.Coordination = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Coordination));
            }
        }

        public int MisrrorsVisionAndUse
        {
            get => ProgressReport.MisrrorsVisionAndUse;
            set
            {
                if (MisrrorsVisionAndUse == value) return;

                ProgressReport.MisrrorsVisionAndUse = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(MisrrorsVisionAndUse));
            }
        }

        public int UseOfSignals
        {
            get => ProgressReport.UseOfSignals;
            set
            {
                if (UseOfSignals == value) return;

                ProgressReport.UseOfSignals = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(UseOfSignals));
            }
        }

        /// <summary>
        /// The six Mspgl_ ratings follow the same save-on-change pattern. Their section note is
        /// SectionMspgl, fetched under the key Mspgl.
        /// </summary>
        public int Mspgl_Mirrors
        {
            get => ProgressReport.Mspgl_Mirrors;
            set
            {
                if (Mspgl_Mirrors == value) return;

                ProgressReport.Mspgl_Mirrors = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Mspgl_Mirrors));
            }
        }

        public int Mspgl_Signal
        {
            get => ProgressReport.Mspgl_Signal;
            set
            {
                if (Mspgl_Signal == value) return;

                ProgressReport.Mspgl_Signal = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Mspgl_Signal));
            }
        }

        public int Mspgl_Position
        {
            get => ProgressReport.Mspgl_Position;
            set
            {
                if (Mspgl_Position == value) return;

                ProgressReport.Mspgl_Position = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Mspgl_Position));
            }
        }

        public int Mspgl_Speed
        {
            get => ProgressReport.Mspgl_Speed;
            set
            {
                if (Mspgl_Speed == value) return;

                ProgressReport.Mspgl_Speed = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Mspgl_Speed));
            }
        }

        public int Mspgl_Gear
        {
            get => ProgressReport.Mspgl_Gear;
            set
            {
                if (Mspgl_Gear == value) return;

                ProgressReport.Mspgl_Gear = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Mspgl_Gear));
            }
        }

        public int Mspgl_Look
        {
            get => ProgressReport.Mspgl_Look;
            set
            {
                if (Mspgl_Look == value) return;

                ProgressReport.Mspgl_Look = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Mspgl_Look));
            }
        }

        /// <summary>
        /// The two approaching-junction ratings. Their note is SectionApproachingJunctions, fetched
        /// under the key Approaching Junctions.
        /// </summary>
        public int ApproachingJunctions_TurningLeft
        {
            get => ProgressReport.ApproachingJunctions_TurningLeft;
            set
            {
                if (ApproachingJunctions_TurningLeft == value) return;

                ProgressReport.ApproachingJunctions_TurningLeft = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(ApproachingJunctions_TurningLeft));
            }
        }

        public int ApproachingJunctions_TurningRight
        {
            get => ProgressReport.ApproachingJunctions_TurningRight;
            set
            {
                if (ApproachingJunctions_TurningRight == value) return;

                ProgressReport.ApproachingJunctions_TurningRight = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(ApproachingJunctions_TurningRight));
            }
        }

        /// <summary>
        /// The two emerging-at-junction ratings, paired with the note SectionEmergingAtJunctions.
        /// </summary>
        public int EmergingAtJunctions_TurningLeft
        {
            get => ProgressReport.EmergingAtJunctions_TurningLeft;
            set
            {
                if (EmergingAtJunctions_TurningLeft == value) return;

                ProgressReport.EmergingAtJunctions_TurningLeft = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(EmergingAtJunctions_TurningLeft));
            }
        }

        public int EmergingAtJunctions_TurningRight
        {
            get => ProgressReport.EmergingAtJunctions_TurningRight;
            set
            {
                if (EmergingAtJunctions_TurningRight == value) return;

                ProgressReport.EmergingAtJunctions_TurningRight = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(EmergingAtJunctions_TurningRight));
            }
        }

        /// <summary>
        /// The only rating whose name starts with EmergencyStop_. Its note is SectionEmergencyStop.
        /// </summary>
        public int EmergencyStop_SkiddingAndAbs
        {
            get => ProgressReport.EmergencyStop_SkiddingAndAbs;
            set
            {
                if (EmergencyStop_SkiddingAndAbs == value) return;

                ProgressReport.EmergencyStop_SkiddingAndAbs = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(EmergencyStop_SkiddingAndAbs));
            }
        }

        /// <summary>
        /// The two Crossroads_ ratings. Their note property is SectionCrossRoads, fetched under the
        /// key Cross Roads.
        /// </summary>
        public int Crossroads_Approaching
        {
            get => ProgressReport.Crossroads_Approaching;
            set
            {
                if (Crossroads_Approaching == value) return;

                ProgressReport.Crossroads_Approaching = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Crossroads_Approaching));
            }
        }

        public int Crossroads_Emerging
        {
            get => ProgressReport.Crossroads_Emerging;
            set
            {
                if (Crossroads_Emerging == value) return;

                ProgressReport.Crossroads_Emerging = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Crossroads_Emerging));
            }
        }

        /// <summary>
        /// The three Roundabouts_ ratings, paired with the note SectionRoundabouts.
        /// </summary>
        public int Roundabouts_TurningLeft
        {
            get => ProgressReport.Roundabouts_TurningLeft;
            set
            {
                if (Roundabouts_TurningLeft == value) return;

                ProgressReport.Roundabouts_TurningLeft = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Roundabouts_TurningLeft));
            }
        }

        public int Roundabouts_TurningRight
        {
            get => ProgressReport.Roundabouts_TurningRight;
            set
            {
                if (Roundabouts_TurningRight == value) return;

                ProgressReport.Roundabouts_TurningRight = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Roundabouts_TurningRight));
            }
        }

        public int Roundabouts_RoadAhead
        {
            get => ProgressReport.Roundabouts_RoadAhead;
            set
            {
                if (Roundabouts_RoadAhead == value) return;

                ProgressReport.Roundabouts_RoadAhead = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Roundabouts_RoadAhead));
            }
        }

        /// <summary>
        /// The seven DefensiveDriving_ ratings, paired with the note SectionDefensiveDriving.
        /// </summary>
        public int DefensiveDriving_MeetingTraffic
        {
            get => ProgressReport.DefensiveDriving_MeetingTraffic;
            set
            {
                if (DefensiveDriving_MeetingTraffic == value) return;

                ProgressReport.DefensiveDriving_MeetingTraffic = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(DefensiveDriving_MeetingTraffic));
            }
        }

        public int DefensiveDriving_CrossingTraffic
        {
            get => ProgressReport.DefensiveDriving_CrossingTraffic;
            set
            {
                if (DefensiveDriving_CrossingTraffic == value) return;

                ProgressReport.DefensiveDriving_CrossingTraffic = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(DefensiveDriving_CrossingTraffic));
            }
        }

        public int DefensiveDriving_PedestrianCrossing
        {
            get => ProgressReport.DefensiveDriving_PedestrianCrossing;
            set
            {
                if (DefensiveDriving_PedestrianCrossing == value) return;

                ProgressReport.DefensiveDriving_PedestrianCrossing = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(DefensiveDriving_PedestrianCrossing));
            }
        }

        public int DefensiveDriving_UseOfSpeed
        {
            get => ProgressReport.DefensiveDriving_UseOfSpeed;
            set
            {
                if (DefensiveDriving_UseOfSpeed == value) return;

                ProgressReport.DefensiveDriving_UseOfSpeed = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(DefensiveDriving_UseOfSpeed));
            }
        }

        public int DefensiveDriving_TrafficLights
        {
            get => ProgressReport.DefensiveDriving_TrafficLights;
            set
            {
                if (DefensiveDriving_TrafficLights == value) return;

                ProgressReport.DefensiveDriving_TrafficLights = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(DefensiveDriving_TrafficLights));
            }
        }

        public int DefensiveDriving_DrivingInTheDark
        {
            get => ProgressReport.DefensiveDriving_DrivingInTheDark;
            set
            {
                if (DefensiveDriving_DrivingInTheDark == value) return;

                ProgressReport.DefensiveDriving_DrivingInTheDark = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(DefensiveDriving_DrivingInTheDark));
            }
        }

        public int DefensiveDriving_WeatherConditions
        {
            get => ProgressReport.DefensiveDriving_WeatherConditions;
            set
            {
                if (DefensiveDriving_WeatherConditions == value) return;

                ProgressReport.DefensiveDriving_WeatherConditions = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(DefensiveDriving_WeatherConditions));
            }
        }

        /// <summary>
        /// The two Manovers_ ratings, paired with the note SectionManovers.
        /// </summary>
        public int Manovers_StaightReversing
        {
            get => ProgressReport.Manovers_StaightReversing;
            set
            {
                if (Manovers_StaightReversing == value) return;

                ProgressReport.Manovers_StaightReversing = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Manovers_StaightReversing));
            }
        }

        public int Manovers_UpDownHillStarts
        {
            get => ProgressReport.Manovers_UpDownHillStarts;
            set
            {
                if (Manovers_UpDownHillStarts == value) return;

                ProgressReport.Manovers_UpDownHillStarts = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Manovers_UpDownHillStarts));
            }
        }

        /// <summary>
        /// Observation and Control pairs begin here for pulling up on the right, parallel, forward
        /// bay and reverse bay parking. Each pair has one section note.
        /// </summary>
        public int PullingUpOntheRightAndReverse_Observation
        {
            get => ProgressReport.PullingUpOntheRightAndReverse_Observation;
            set
            {
                if (PullingUpOntheRightAndReverse_Observation == value) return;

                ProgressReport.PullingUpOntheRightAndReverse_Observation = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(PullingUpOntheRightAndReverse_Observation));
            }
        }

        public int PullingUpOntheRightAndReverse_Control
        {
            get => ProgressReport.PullingUpOntheRightAndReverse_Control;
            set
            {
                if (PullingUpOntheRightAndReverse_Control == value) return;

                ProgressReport.PullingUpOntheRightAndReverse_Control = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(PullingUpOntheRightAndReverse_Control));
            }
        }

        /// <summary>
        /// Parallel parking pair. Its note is SectionParralelParking, fetched under the key
        /// Parralel Parking.
        /// </summary>
        public int ParallelParking_Observation
        {
            get => ProgressReport.ParallelParking_Observation;
            set
            {
                if (ParallelParking_Observation == value) return;

                ProgressReport.ParallelParking_Observation = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(ParallelParking_Observation));
            }
        }

        public int ParallelParking_Control
        {
            get => ProgressReport.ParallelParking_Control;
            set
            {
                if (ParallelParking_Control == value) return;

                ProgressReport.ParallelParking_Control = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(ParallelParking_Control));
            }
        }

        /// <summary>
        /// Forward bay parking pair, paired with the note SectionForwardBayPark.
        /// </summary>
        public int ForwardBayParking_Observation
        {
            get => ProgressReport.ForwardBayParking_Observation;
            set
            {
                if (ForwardBayParking_Observation == value) return;

                ProgressReport.ForwardBayParking_Observation = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(ForwardBayParking_Observation));
            }
        }

        public int ForwardBayParking_Control
        {
            get => ProgressReport.ForwardBayParking_Control;
            set
            {
                if (ForwardBayParking_Control == value) return;

                ProgressReport.ForwardBayParking_Control = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(ForwardBayParking_Control));
            }
        }

        /// <summary>
        /// Observation half of the reverse bay parking pair. Its Control partner is declared after
        /// the Progress_ ratings.
        /// </summary>
        public int ReverseBayParking_Observation
        {
            get => ProgressReport.ReverseBayParking_Observation;
            set
            {
                if (ReverseBayParking_Observation == value) return;

                ProgressReport.ReverseBayParking_Observation = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(ReverseBayParking_Observation));
            }
        }
        
        /// <summary>
        /// The six Progress_ ratings, paired with the note SectionProgress.
        /// </summary>
        public int Progress_DualCarrigeways
        {
            get => ProgressReport.Progress_DualCarrigeways;
            set
            {
                if (Progress_DualCarrigeways == value) return;

                ProgressReport.Progress_DualCarrigeways = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Progress_DualCarrigeways));
            }
        }

        public int Progress_Overtaking
        {
            get => ProgressReport.Progress_Overtaking;
            set
            {
                if (Progress_Overtaking == value) return;

                ProgressReport.Progress_Overtaking = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Progress_Overtaking));
            }
        }

        public int Progress_Countryroads
        {
            get => ProgressReport.Progress_Countryroads;
            set
            {
                if (Progress_Countryroads == value) return;

                ProgressReport.Progress_Countryroads = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Progress_Countryroads));
            }
        }

        public int Progress_satNav
        {
            get => ProgressReport.Progress_satNav;
            set
            {
                if (Progress_satNav == value) return;

                ProgressReport.Progress_satNav = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Progress_satNav));
            }
        }

        public int Progress_FollowingSigns
        {
            get => ProgressReport.Progress_FollowingSigns;
            set
            {
                if (Progress_FollowingSigns == value) return;

                ProgressReport.Progress_FollowingSigns = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Progress_FollowingSigns));
            }
        }

        public int Progress_ShowMeTellme
        {
            get => ProgressReport.Progress_ShowMeTellme;
            set
            {
                if (Progress_ShowMeTellme == value) return;

                ProgressReport.Progress_ShowMeTellme = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(Progress_ShowMeTellme));
            }
        }

        /// <summary>
        /// Control half of the reverse bay parking pair. It is also notified after the Progress_
        /// ratings in the ProgressReport setter, and that placement has no effect on bindings.
        /// </summary>
        public int ReverseBayParking_Control
        {
            get => ProgressReport.ReverseBayParking_Control;
            set
            {
                if (ReverseBayParking_Control == value) return;

                ProgressReport.ReverseBayParking_Control = value;

                SaveProgressReport();

                OnPropertyChanged(nameof(ReverseBayParking_Control));
            }
        }

        #endregion

        #region Prgress Summary display

        /// <summary>
        /// Within this class, only SetPercentageProgress writes this value. Doubles are compared
        /// with ==, so a change is raised only when the new value differs exactly.
        /// </summary>
        public double PercentageProgress
        {
            get => _percentageProgress;
            set
            {
                if (_percentageProgress == value) return;

                _percentageProgress = value;

                OnPropertyChanged(nameof(PercentageProgress));
            }
        }

        #endregion

        #region Section Handling

        /// <summary>
        /// Note text for a section. The static string.Equals accepts null on either side, so
        /// assigning null over null raises nothing. The Visibility flag is notified together with
        /// the text because it is computed from it and has no setter of its own.
        /// </summary>
        public string SectionBasic
        {
            get => sectionBasic;
            set
            {
                if (string.Equals(sectionBasic, value)) return;

                sectionBasic = value;

                OnPropertyChanged(nameof(SectionBasicVisibility));
                OnPropertyChanged(nameof(SectionBasic));
            }
        }

        /// <summary>
        /// The same pattern repeats for each section below: store the note, then notify its
        /// Visibility flag and the text.
        /// </summary>
        public string SectionMspgl
        {
            get => sectionMspgl;
            set
            {
                if (string.Equals(sectionMspgl, value)) return;

                sectionMspgl = value;

                OnPropertyChanged(nameof(SectionMspglVisibility));
                OnPropertyChanged(nameof(SectionMspgl));
            }
        }

        public string SectionRoundabouts
        {
            get => sectionRoundabouts;
            set
            {
                if (string.Equals(sectionRoundabouts, value)) return;

                sectionRoundabouts = value;

                OnPropertyChanged(nameof(SectionRoundaboutsVisibility));
                OnPropertyChanged(nameof(SectionRoundabouts));
            }
        }

        public string SectionDefensiveDriving
        {
            get => sectionDefensiveDriving;
            set
            {
                if (string.Equals(sectionDefensiveDriving, value)) return;

                sectionDefensiveDriving = value;

                OnPropertyChanged(nameof(SectionDefensiveDrivingVisibility));
                OnPropertyChanged(nameof(SectionDefensiveDriving));
            }
        }

        public string SectionManovers
        {
            get => sectionManovers;
            set
            {
                if (string.Equals(sectionManovers, value)) return;

                sectionManovers = value;

                OnPropertyChanged(nameof(SectionManoversVisibility));
                OnPropertyChanged(nameof(SectionManovers));
            }
        }

        public string SectionPullingUpOnRight
        {
            get => sectionPullingUpOnRight;
            set
            {
                if (string.Equals(sectionPullingUpOnRight, value)) return;

                sectionPullingUpOnRight = value;

                OnPropertyChanged(nameof(SectionPullingUpOnRightVisibility));
                OnPropertyChanged(nameof(SectionPullingUpOnRight));
            }
        }

        public string SectionParralelParking
        {
            get => sectionParralelParking;
            set
            {
                if (string.Equals(sectionParralelParking, value)) return;

                sectionParralelParking = value;

                OnPropertyChanged(nameof(SectionParralelParkingVisibility));
                OnPropertyChanged(nameof(SectionParralelParking));
            }
        }

        public string SectionForwardBayPark
        {
            get => sectionForwardBayPark;
            set
            {
                if (string.Equals(sectionForwardBayPark, value)) return;

                sectionForwardBayPark = value;

                OnPropertyChanged(nameof(SectionForwardBayParkVisibility));
                OnPropertyChanged(nameof(SectionForwardBayPark));
            }
        }

        public string SectionReverseBayPark
        {
            get => sectionReverseBayPark;
            set
            {
                if (string.Equals(sectionReverseBayPark, value)) return;

                sectionReverseBayPark = value;

                OnPropertyChanged(nameof(SectionReverseBayParkVisibility));
                OnPropertyChanged(nameof(SectionReverseBayPark));
            }
        }

        /// <summary>
        /// Note for the Progress_ ratings, fetched under the key Progress.
        /// </summary>
        public string SectionProgress
        {
            get => sectionProgress;
            set
            {
                if (string.Equals(sectionProgress, value)) return;

                sectionProgress = value;

                OnPropertyChanged(nameof(SectionProgressVisibility));
                OnPropertyChanged(nameof(SectionProgress));
            }
        }

        public string SectionCrossRoads
        {
            get => sectionCrossRoads;
            set
            {
                if (string.Equals(sectionCrossRoads, value)) return;

                sectionCrossRoads = value;

                OnPropertyChanged(nameof(SectionCrossRoadsVisibility));
                OnPropertyChanged(nameof(SectionCrossRoads));
            }
        }

        public string SectionEmergingAtJunctions
        {
            get => sectionEmergingAtJunctions;
            set
            {
                if (string.Equals(sectionEmergingAtJunctions, value)) return;

                sectionEmergingAtJunctions = value;

                OnPropertyChanged(nameof(SectionEmergingAtJunctionsVisibility));
                OnPropertyChanged(nameof(SectionEmergingAtJunctions));
            }
        }

        public string SectionApproachingJunctions
        {
            get => sectionApproachingJunctions;
            set
            {
                if (string.Equals(sectionApproachingJunctions, value)) return;

                sectionApproachingJunctions = value;

                OnPropertyChanged(nameof(SectionApproachingJunctionsVisibility));
                OnPropertyChanged(nameof(SectionApproachingJunctions));
            }
        }

        /// <summary>
        /// Last section property. SetSections also fetches its note last, just before the
        /// percentage is computed.
        /// </summary>
        public string SectionEmergencyStop
        {
            get => sectionEmergencyStop;
            set
            {
                if (string.Equals(sectionEmergencyStop, value)) return;

                sectionEmergencyStop = value;

                OnPropertyChanged(nameof(SectionEmergencyStopVisibility));
                OnPropertyChanged(nameof(SectionEmergencyStop));
            }
        }
        
        /// <summary>
        /// Each flag is true only when its note is neither null nor empty. A section whose fetch
        /// returned null stays hidden, and one with any text shows.
        /// </summary>
        public bool SectionBasicVisibility => !string.IsNullOrEmpty(SectionBasic);
        public bool SectionMspglVisibility => !string.IsNullOrEmpty(SectionMspgl);
        public bool SectionRoundaboutsVisibility => !string.IsNullOrEmpty(SectionRoundabouts);
        public bool SectionDefensiveDrivingVisibility => !string.IsNullOrEmpty(SectionDefensiveDriving);
        public bool SectionManoversVisibility => !string.IsNullOrEmpty(SectionManovers);
        public bool SectionPullingUpOnRightVisibility => !string.IsNullOrEmpty(SectionPullingUpOnRight);
        public bool SectionParralelParkingVisibility => !string.IsNullOrEmpty(SectionParralelParking);
        public bool SectionForwardBayParkVisibility => !string.IsNullOrEmpty(SectionForwardBayPark);
        public bool SectionReverseBayParkVisibility => !string.IsNullOrEmpty(SectionReverseBayPark);
        public bool SectionProgressVisibility => !string.IsNullOrEmpty(SectionProgress);
        public bool SectionCrossRoadsVisibility => !string.IsNullOrEmpty(SectionCrossRoads);
        public bool SectionEmergingAtJunctionsVisibility => !string.IsNullOrEmpty(SectionEmergingAtJunctions);
        public bool SectionApproachingJunctionsVisibility => !string.IsNullOrEmpty(SectionApproachingJunctions);
        public bool SectionEmergencyStopVisibility => !string.IsNullOrEmpty(SectionEmergencyStop);

        /// <summary>
        /// Loads the fourteen section notes one after another, each awaited before the next, using
        /// the student id stored on the loaded report. Each assignment goes through its property
        /// setter, so the text and its Visibility flag are notified as each note arrives. If any
        /// fetch throws, the later sections keep their previous text, the percentage is not
        /// computed here, and the error is tracked.
        /// </summary>
        public async void SetSections()
        {
            try
            {
                // Keys are literal strings and do not always match the property names. For
                // example, SectionCrossRoads is fetched under Cross Roads and SectionManovers
                // under Manovers.
                SectionBasic = await _sectionNoteFetcher.GetSectionNoteAsync("Basic", ProgressReport.StrudentId);
                SectionMspgl = await _sectionNoteFetcher.GetSectionNoteAsync("Mspgl", ProgressReport.StrudentId);
                SectionApproachingJunctions = await _sectionNoteFetcher.GetSectionNoteAsync("Approaching Junctions", ProgressReport.StrudentId);
                SectionEmergingAtJunctions = await _sectionNoteFetcher.GetSectionNoteAsync("Emerging At Junctions", ProgressReport.StrudentId);
                SectionCrossRoads = await _sectionNoteFetcher.GetSectionNoteAsync("Cross Roads", ProgressReport.StrudentId);
                SectionRoundabouts = await _sectionNoteFetcher.GetSectionNoteAsync("Roundabouts", ProgressReport.StrudentId);
                SectionDefensiveDriving = await _sectionNoteFetcher.GetSectionNoteAsync("Defensive Driving", ProgressReport.StrudentId);
                SectionManovers = await _sectionNoteFetcher.GetSectionNoteAsync("Manovers", ProgressReport.StrudentId);
                SectionPullingUpOnRight = await _sectionNoteFetcher.GetSectionNoteAsync("Pulling Up On Right", ProgressReport.StrudentId);
                SectionParralelParking = await _sectionNoteFetcher.GetSectionNoteAsync("Parralel Parking", ProgressReport.StrudentId);
                SectionForwardBayPark = await _sectionNoteFetcher.GetSectionNoteAsync("Forward Bay Park", ProgressReport.StrudentId);
                SectionReverseBayPark = await _sectionNoteFetcher.GetSectionNoteAsync("Reverse Bay Park", ProgressReport.StrudentId);
                SectionProgress = await _sectionNoteFetcher.GetSectionNoteAsync("Progress", ProgressReport.StrudentId);
                SectionEmergencyStop = await _sectionNoteFetcher.GetSectionNoteAsync("Emergency Stop", ProgressReport.StrudentId);

                // Computed after all notes load, so every successful load sets the first
                // PercentageProgress value for the report.
                SetPercentageProgress();
            }
            catch (Exception e)
            {
                // Because the method is async void and its caller cannot await it, this catch is
                // the only place its failures are handled.
                _errorTracker.TrackError(e);
            }
        }

        #endregion
    }
}
