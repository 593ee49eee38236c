using TheInstructor.ViewModels;
using Xamarin.Forms;

namespace TheInstructor.Views
{
    public partial class ClientPerformancePage : ContentPage
    {
        #region Roundabouts (end) and defensive driving
        /// <summary>
        /// Builds the end of the roundabouts section and the whole defensive driving section, and
        /// closes with the manoeuvres header. All binding paths start at PerformanceVm, so this
        /// relies on the page's BindingContext.
        /// </summary>
        private View CreateRoundaboutsAndDefensiveDrivingRows()
        {
            var layout = new StackLayout();

            AddScoreRow(layout, "PerformanceVm.Roundabouts_TurningRight");
            AddScoreRow(layout, "PerformanceVm.Roundabouts_RoadAhead");
            layout.Children.Add(CreateAddNoteButton("Roundabouts"));

            var defensiveDrivingHeader = new Label();
            defensiveDrivingHeader.SetBinding(Label.TextProperty, "PerformanceVm.SectionDefensiveDriving");
            layout.Children.Add(defensiveDrivingHeader);

            var defensiveDriving = new StackLayout();
            // The header shows the section's note when it has one; the rows and their note button
            // are always shown, so a note can be added and every score changed.
            defensiveDrivingHeader.SetBinding(IsVisibleProperty, "PerformanceVm.SectionDefensiveDrivingVisibility");

            AddScoreRow(defensiveDriving, "PerformanceVm.DefensiveDriving_MeetingTraffic");
            AddScoreRow(defensiveDriving, "PerformanceVm.DefensiveDriving_CrossingTraffic");
            AddScoreRow(defensiveDriving, "PerformanceVm.DefensiveDriving_PedestrianCrossing");
            AddScoreRow(defensiveDriving, "PerformanceVm.DefensiveDriving_UseOfSpeed");
            AddScoreRow(defensiveDriving, "PerformanceVm.DefensiveDriving_TrafficLights");
            AddScoreRow(defensiveDriving, "PerformanceVm.DefensiveDriving_DrivingInTheDark");
            AddScoreRow(defensiveDriving, "PerformanceVm.DefensiveDriving_WeatherConditions");
            defensiveDriving.Children.Add(CreateAddNoteButton("Defensive Driving"));

            // The nested layout is added after the header.
            layout.Children.Add(defensiveDriving);

            var manoeuvresHeader = new Label();
            manoeuvresHeader.SetBinding(Label.TextProperty, "PerformanceVm.SectionManovers");
            layout.Children.Add(manoeuvresHeader);

            return layout;
        }

        // A score is edited with a stepper and shown next to it.
        private static void AddScoreRow(StackLayout parent, string path)
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal };

            var stepper = new Stepper { Maximum = 10 };
            // TwoWay lets stepper changes write the score back to the view model. The label below
            // reads the same path, so both stay in step.
            stepper.SetBinding(Stepper.ValueProperty, path, BindingMode.TwoWay);
            row.Children.Add(stepper);

            var value = new Label { VerticalOptions = LayoutOptions.Center };
            value.SetBinding(Label.TextProperty, path);
            row.Children.Add(value);

            parent.Children.Add(row);
        }

        private static Button CreateAddNoteButton(string sectionName)
        {
            // Every note button binds the same command; its parameter names the section.
            var button = new Button { CommandParameter = sectionName };
            button.SetBinding(Button.CommandProperty, "PerformanceVm.AddNoteSectionCommand");
            return button;
        }
        #endregion
    }
}
