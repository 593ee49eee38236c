/*
 * Builds the MSPGL and Approaching Junctions parts of the client performance form in code, as one
 * vertical stack whose controls bind by path string into the PerformanceVm object on the page's
 * binding context. CreatePerformanceSections adds a signals stepper, then each section's note
 * button, note editor and score rows through three static helpers, which share no state beyond
 * that binding context.
 */
using Xamarin.Forms;

namespace TheInstructor.Views
{
    public partial class ClientPerformancePage
    {
        /// <summary>
        /// Children stack top to bottom in the order added, so moving an Add call reorders the
        /// form.
        /// </summary>
        private View CreatePerformanceSections()
        {
            var layout = new StackLayout();

            // Minimum stays at the Stepper default of 0, so UseOfSignals ranges from 0 to 10, and
            // no label shows its value.
            var useOfSignals = new Stepper { Maximum = 10 };
            useOfSignals.SetBinding(Stepper.ValueProperty, "PerformanceVm.UseOfSignals");
            layout.Children.Add(useOfSignals);

            layout.Children.Add(CreateNoteButton("Mspgl"));
            layout.Children.Add(CreateNoteEditor("PerformanceVm.SectionMspgl", "PerformanceVm.SectionMspglVisibility"));

            layout.Children.Add(CreateScoreRow("PerformanceVm.Mspgl_Mirrors"));
            layout.Children.Add(CreateScoreRow("PerformanceVm.Mspgl_Signal"));
            layout.Children.Add(CreateScoreRow("PerformanceVm.Mspgl_Position"));
            layout.Children.Add(CreateScoreRow("PerformanceVm.Mspgl_Speed"));
            layout.Children.Add(CreateScoreRow("PerformanceVm.Mspgl_Gear"));
            layout.Children.Add(CreateScoreRow("PerformanceVm.Mspgl_Look"));

            layout.Children.Add(CreateNoteButton("Approaching Junctions"));
            layout.Children.Add(CreateNoteEditor("PerformanceVm.SectionApproachingJunctions", "PerformanceVm.SectionApproachingJunctionsVisibility"));

            layout.Children.Add(CreateScoreRow("PerformanceVm.ApproachingJunctions_TurningLeft"));
            layout.Children.Add(CreateScoreRow("PerformanceVm.ApproachingJunctions_TurningRight"));

            return layout;
        }

        private static View CreateNoteButton(string sectionName)
        {
            // The section name goes out as CommandParameter, so a single bound command receives
            // which section's button was pressed.
            var button = new Button { CommandParameter = sectionName };
            button.SetBinding(Button.CommandProperty, "PerformanceVm.AddNoteSectionCommand");
            return button;
        }

        private static View CreateNoteEditor(string textPath, string visibilityPath)
        {
            var editor = new Editor();
            editor.SetBinding(Editor.TextProperty, textPath);
            // The editor appears only while the bound visibility property is true, and its text
            // binding is two-way by default, so typing writes back to the note.
            editor.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return editor;
        }

        private static View CreateScoreRow(string path)
        {
            // The label binds one-way and shows the score the stepper edits, so seven increments
            // from 0 display 7.
            var value = new Label();
            value.SetBinding(Label.TextProperty, path);

            var stepper = new Stepper { Maximum = 10 };
            // The stepper's Value binds two-way by default, so steps write back to the score,
            // which is out of 10, in steps of 1.
            stepper.SetBinding(Stepper.ValueProperty, path);

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { value, stepper }
            };
        }
    }
}
