using System;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;

namespace TheInstructor.Views
{
    /// <summary>
    /// A progress-report section: its note (Title, shown when DisplayAndAllowSelection is true),
    /// a button that runs PerformCommand with PerformCommandParameter (the section's name) to add
    /// a note, and two check boxes for each skill score bound (one or two scores).
    /// Each score is marked in two steps of 5: an odd box ticks the first half (0 or 5), the even
    /// box after it the second (5 or 10).
    /// </summary>
    public class VerticalStackLayoutWithCheckboxes : StackLayout
    {
        private readonly CheckBox _checkbox3;
        private readonly CheckBox _checkbox4;

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(VerticalStackLayoutWithCheckboxes));

        public static readonly BindableProperty DisplayAndAllowSelectionProperty =
            BindableProperty.Create(nameof(DisplayAndAllowSelection), typeof(bool), typeof(VerticalStackLayoutWithCheckboxes), false);

        public static readonly BindableProperty PerformCommandProperty =
            BindableProperty.Create(nameof(PerformCommand), typeof(ICommand), typeof(VerticalStackLayoutWithCheckboxes));

        public static readonly BindableProperty PerformCommandParameterProperty =
            BindableProperty.Create(nameof(PerformCommandParameter), typeof(object), typeof(VerticalStackLayoutWithCheckboxes));

        public static readonly BindableProperty Checkbox1ValueProperty = ScoreProperty(nameof(Checkbox1Value));
        public static readonly BindableProperty Checkbox2ValueProperty = ScoreProperty(nameof(Checkbox2Value));
        public static readonly BindableProperty Checkbox3ValueProperty = ScoreProperty(nameof(Checkbox3Value));
        public static readonly BindableProperty Checkbox4ValueProperty = ScoreProperty(nameof(Checkbox4Value));

        public VerticalStackLayoutWithCheckboxes()
        {
            var note = new Label();
            note.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            note.SetBinding(IsVisibleProperty, new Binding(nameof(DisplayAndAllowSelection), source: this));
            Children.Add(note);

            var addNoteButton = new Button { Text = "Add note" };
            addNoteButton.SetBinding(Button.CommandProperty, new Binding(nameof(PerformCommand), source: this));
            addNoteButton.SetBinding(Button.CommandParameterProperty, new Binding(nameof(PerformCommandParameter), source: this));
            Children.Add(addNoteButton);

            Children.Add(CheckBoxFor(Checkbox1ValueProperty, 5));
            Children.Add(CheckBoxFor(Checkbox2ValueProperty, 10));
            Children.Add(_checkbox3 = CheckBoxFor(Checkbox3ValueProperty, 5));
            Children.Add(_checkbox4 = CheckBoxFor(Checkbox4ValueProperty, 10));
        }

        /// <summary>
        /// Bindings have been applied by now: boxes 3 and 4 show only where a second score is bound.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            _checkbox3.IsVisible = IsSet(Checkbox3ValueProperty);
            _checkbox4.IsVisible = IsSet(Checkbox4ValueProperty);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public bool DisplayAndAllowSelection
        {
            get => (bool)GetValue(DisplayAndAllowSelectionProperty);
            set => SetValue(DisplayAndAllowSelectionProperty, value);
        }

        public ICommand PerformCommand
        {
            get => (ICommand)GetValue(PerformCommandProperty);
            set => SetValue(PerformCommandProperty, value);
        }

        public object PerformCommandParameter
        {
            get => GetValue(PerformCommandParameterProperty);
            set => SetValue(PerformCommandParameterProperty, value);
        }

        public int Checkbox1Value
        {
            get => (int)GetValue(Checkbox1ValueProperty);
            set => SetValue(Checkbox1ValueProperty, value);
        }

        public int Checkbox2Value
        {
            get => (int)GetValue(Checkbox2ValueProperty);
            set => SetValue(Checkbox2ValueProperty, value);
        }

        public int Checkbox3Value
        {
            get => (int)GetValue(Checkbox3ValueProperty);
            set => SetValue(Checkbox3ValueProperty, value);
        }

        public int Checkbox4Value
        {
            get => (int)GetValue(Checkbox4ValueProperty);
            set => SetValue(Checkbox4ValueProperty, value);
        }

        private static BindableProperty ScoreProperty(string name) =>
            BindableProperty.Create(name, typeof(int), typeof(VerticalStackLayoutWithCheckboxes), 0, BindingMode.TwoWay);

        /// <summary>
        /// The box shows whether the score has reached its step; ticking raises the score to the
        /// step, unticking lowers it to the step below. A box that already agrees with the score
        /// leaves it as it is.
        /// </summary>
        private CheckBox CheckBoxFor(BindableProperty scoreProperty, int step)
        {
            var box = new CheckBox();
            box.SetBinding(CheckBox.IsCheckedProperty,
                new Binding(scoreProperty.PropertyName, BindingMode.OneWay, new ScoreStepConverter(step), source: this));
            box.CheckedChanged += (sender, e) =>
            {
                var score = (int)GetValue(scoreProperty);
                var marked = e.Value ? Math.Max(score, step) : Math.Min(score, step - 5);
                if (marked != score) SetValue(scoreProperty, marked);
            };
            return box;
        }

        private class ScoreStepConverter : IValueConverter
        {
            private readonly int _step;

            public ScoreStepConverter(int step) => _step = step;

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
                value is int score && score >= _step;

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
                throw new NotSupportedException();
        }
    }
}
