/*
 * Rebuilds the client performance page by loading its markup, lifting that markup's content off
 * the page, and placing it below sections built in code, all inside one scrolling stack. Four
 * checkbox sections each bind their title, visibility and checkbox values to paths under
 * "PerformanceVm". All four share one note command and are told apart only by a fixed string
 * parameter. InitializeComponent has to run before anything else, since the markup content it
 * creates is what gets captured and re-added.
 */
using TheInstructor.ViewModels;
using Xamarin.Forms;

namespace TheInstructor.Views
{
    public partial class ClientPerformancePage : ContentPage
    {
        /// <summary>
        /// Builds the page: the sections built in code, then the manoeuvre and progress sections of
        /// the markup. Every binding path starts at "PerformanceVm", so the page's BindingContext
        /// must expose that property. It is not set here, so it has to be assigned from outside
        /// before the values can appear.
        /// </summary>
        public ClientPerformancePage()
        {
            // This must run before Content is read, because the markup's layout only exists once
            // this call has loaded it.
            InitializeComponent();
            // Keeps the markup-built view so it can be reused as the last child of the new layout
            // instead of being thrown away.
            var markupSections = Content;
            // Detaches the markup view from the page first, since a Xamarin.Forms view has a
            // single parent and it is about to be added to the new stack below.
            Content = null;

            // Every checkbox section gets the same AddNoteSectionCommand. The string given to
            // PerformCommandParameter is the only thing that tells the command which section asked
            // for a note.
            var emergingAtJunctions = new VerticalStackLayoutWithCheckboxes();
            emergingAtJunctions.SetBinding(VerticalStackLayoutWithCheckboxes.PerformCommandProperty, "PerformanceVm.AddNoteSectionCommand");
            emergingAtJunctions.PerformCommandParameter = "Emerging At Junctions";
            // The heading comes from a view-model property rather than a literal, so its text
            // changes with the view model.
            emergingAtJunctions.SetBinding(VerticalStackLayoutWithCheckboxes.TitleProperty, "PerformanceVm.SectionEmergingAtJunctions");
            // This single property shows the section's note when it has one.
            emergingAtJunctions.SetBinding(VerticalStackLayoutWithCheckboxes.DisplayAndAllowSelectionProperty, "PerformanceVm.SectionEmergingAtJunctionsVisibility");
            emergingAtJunctions.SetBinding(VerticalStackLayoutWithCheckboxes.Checkbox1ValueProperty, "PerformanceVm.EmergingAtJunctions_TurningLeft");
            emergingAtJunctions.SetBinding(VerticalStackLayoutWithCheckboxes.Checkbox2ValueProperty, "PerformanceVm.EmergingAtJunctions_TurningLeft");
            emergingAtJunctions.SetBinding(VerticalStackLayoutWithCheckboxes.Checkbox3ValueProperty, "PerformanceVm.EmergingAtJunctions_TurningRight");
            emergingAtJunctions.SetBinding(VerticalStackLayoutWithCheckboxes.Checkbox4ValueProperty, "PerformanceVm.EmergingAtJunctions_TurningRight");

            var emergencyStop = new VerticalStackLayoutWithCheckboxes();
            emergencyStop.SetBinding(VerticalStackLayoutWithCheckboxes.PerformCommandProperty, "PerformanceVm.AddNoteSectionCommand");
            emergencyStop.PerformCommandParameter = "Emergency Stop";
            emergencyStop.SetBinding(VerticalStackLayoutWithCheckboxes.TitleProperty, "PerformanceVm.SectionEmergencyStop");
            emergencyStop.SetBinding(VerticalStackLayoutWithCheckboxes.DisplayAndAllowSelectionProperty, "PerformanceVm.SectionEmergencyStopVisibility");
            emergencyStop.SetBinding(VerticalStackLayoutWithCheckboxes.Checkbox1ValueProperty, "PerformanceVm.EmergencyStop_SkiddingAndAbs");
            emergencyStop.SetBinding(VerticalStackLayoutWithCheckboxes.Checkbox2ValueProperty, "PerformanceVm.EmergencyStop_SkiddingAndAbs");

            // Built the same way as the sections above, with "Cross Roads" as the value the shared
            // command receives.
            var crossRoads = new VerticalStackLayoutWithCheckboxes();
            crossRoads.SetBinding(VerticalStackLayoutWithCheckboxes.PerformCommandProperty, "PerformanceVm.AddNoteSectionCommand");
            crossRoads.PerformCommandParameter = "Cross Roads";
            crossRoads.SetBinding(VerticalStackLayoutWithCheckboxes.TitleProperty, "PerformanceVm.SectionCrossRoads");
            crossRoads.SetBinding(VerticalStackLayoutWithCheckboxes.DisplayAndAllowSelectionProperty, "PerformanceVm.SectionCrossRoadsVisibility");
            crossRoads.SetBinding(VerticalStackLayoutWithCheckboxes.Checkbox1ValueProperty, "PerformanceVm.Crossroads_Approaching");
            crossRoads.SetBinding(VerticalStackLayoutWithCheckboxes.Checkbox2ValueProperty, "PerformanceVm.Crossroads_Approaching");
            crossRoads.SetBinding(VerticalStackLayoutWithCheckboxes.Checkbox3ValueProperty, "PerformanceVm.Crossroads_Emerging");
            crossRoads.SetBinding(VerticalStackLayoutWithCheckboxes.Checkbox4ValueProperty, "PerformanceVm.Crossroads_Emerging");

            // This is the last checkbox section built here, and "Roundabouts" is the parameter the
            // shared command receives from it.
            var roundabouts = new VerticalStackLayoutWithCheckboxes();
            roundabouts.SetBinding(VerticalStackLayoutWithCheckboxes.PerformCommandProperty, "PerformanceVm.AddNoteSectionCommand");
            roundabouts.PerformCommandParameter = "Roundabouts";
            roundabouts.SetBinding(VerticalStackLayoutWithCheckboxes.TitleProperty, "PerformanceVm.SectionRoundabouts");
            roundabouts.SetBinding(VerticalStackLayoutWithCheckboxes.DisplayAndAllowSelectionProperty, "PerformanceVm.SectionRoundaboutsVisibility");
            roundabouts.SetBinding(VerticalStackLayoutWithCheckboxes.Checkbox1ValueProperty, "PerformanceVm.Roundabouts_TurningLeft");
            roundabouts.SetBinding(VerticalStackLayoutWithCheckboxes.Checkbox2ValueProperty, "PerformanceVm.Roundabouts_TurningLeft");

            // Replaces the page content. Thickness(0, 20, 0, 0) is left, top, right, bottom, so
            // only a 20-unit gap sits above the scroll area.
            Content = new StackLayout
            {
                Padding = new Thickness(0, 20, 0, 0),
                Children =
                {
                    new ScrollView
                    {
                        // Child order here is the on-screen order from top to bottom: the two
                        // helper-built sections, the four checkbox sections, the rows from
                        // CreateRoundaboutsAndDefensiveDrivingRows, then the markup sections last.
                        // Wrapping them in the ScrollView lets the whole list scroll as one, while
                        // the outer padding stays fixed.
                        Content = new StackLayout
                        {
                            Children =
                            {
                                CreatePerformanceSection(),
                                CreatePerformanceSections(),
                                emergingAtJunctions,
                                emergencyStop,
                                crossRoads,
                                roundabouts,
                                CreateRoundaboutsAndDefensiveDrivingRows(),
                                markupSections
                            }
                        }
                    }
                }
            };
        }
    }
}
