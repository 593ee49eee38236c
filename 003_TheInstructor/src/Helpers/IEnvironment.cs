/*
 * Declares one operation that sets the status bar colour, with a flag for a dark tint.
 */
using Drawing = System.Drawing;

namespace TheInstructor.Helpers
{
    public interface IEnvironment
    {
        void SetStatusBarColor(Drawing.Color color, bool darkStatusBarTint);
    }
}
