/*
 * Builds the basic-skills part of the client performance page in code rather than XAML. Every
 * binding path starts with PerformanceVm, so each control resolves against that property of the
 * page's binding context. The section stacks a progress bar, an add-note button with its editor,
 * one label-and-stepper row per skill and a signals stepper. CreateSkillRow makes every skill row.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TheInstructor.Views
{
    public partial class ClientPerformancePage : ContentPage
    {
        private View CreatePerformanceSection()
        {
            var progress = new ProgressBar();
            // Progress takes 0..1 and PercentageProgress is 0..100, so the bar shows it divided by 100.
            progress.SetBinding(ProgressBar.ProgressProperty, "PerformanceVm.PercentageProgress", BindingMode.OneWay, new Converters.PercentageToFractionConverter());

            // The command receives the string "Basic" as its parameter, which lets a shared
            // AddNoteSectionCommand know which section it was invoked from.
            var addNoteButton = new Button { CommandParameter = "Basic" };
            addNoteButton.SetBinding(Button.CommandProperty, "PerformanceVm.AddNoteSectionCommand");

            var sectionEditor = new Editor();
            sectionEditor.SetBinding(Editor.TextProperty, "PerformanceVm.SectionBasic", BindingMode.TwoWay);
            // The editor only appears while SectionBasicVisibility is true.
            sectionEditor.SetBinding(VisualElement.IsVisibleProperty, "PerformanceVm.SectionBasicVisibility");

            var layout = new StackLayout();
            layout.Children.Add(progress);
            layout.Children.Add(addNoteButton);
            layout.Children.Add(sectionEditor);
            // Rows appear top to bottom in the order added here.
            layout.Children.Add(CreateSkillRow("PerformanceVm.Cockpitdrills"));
            layout.Children.Add(CreateSkillRow("PerformanceVm.Controls"));
            layout.Children.Add(CreateSkillRow("PerformanceVm.MovingOff"));
            layout.Children.Add(CreateSkillRow("PerformanceVm.Stopping"));
            layout.Children.Add(CreateSkillRow("PerformanceVm.NormalDrivingPosition"));
            layout.Children.Add(CreateSkillRow("PerformanceVm.ChangingGear"));
            layout.Children.Add(CreateSkillRow("PerformanceVm.Steering"));
            layout.Children.Add(CreateSkillRow("PerformanceVm.Coordination"));
            layout.Children.Add(CreateSkillRow("PerformanceVm.MisrrorsVisionAndUse"));

            // Use of signals gets a stepper with no label beside it, unlike the skill rows.
            var signalsStepper = new Stepper { Maximum = 10 };
            signalsStepper.SetBinding(Stepper.ValueProperty, "PerformanceVm.UseOfSignals", BindingMode.TwoWay);
            layout.Children.Add(signalsStepper);

            return layout;
        }

        private static View CreateSkillRow(string path)
        {
            var valueLabel = new Label();
            // The label and stepper share one path, so stepping from 7 to 8 updates the model and
            // the label then shows 8.
            valueLabel.SetBinding(Label.TextProperty, path, BindingMode.TwoWay);

            // Every score is out of 10.
            var stepper = new Stepper { Maximum = 10 };
            stepper.SetBinding(Stepper.ValueProperty, path, BindingMode.TwoWay);

            var row = new StackLayout { Orientation = StackOrientation.Horizontal };
            row.Children.Add(valueLabel);
            row.Children.Add(stepper);
            return row;
        }
    }
}
