/*
 * Restricts an Entry to text that double.TryParse accepts in the current culture: each change that
 * fails to parse is undone by writing the previous text back, while an empty box is always
 * allowed.
 */
using Xamarin.Forms;

namespace TheInstructor.Behaviours
{
    public class NumericInputBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;

            if (double.TryParse(e.NewTextValue, out var result) == false)
                ((Entry) sender).Text = e.OldTextValue;
        }
    }
}
