/*
 * Assigns diary colours by cycling through a fixed palette of six. A new lesson takes the slot
 * after the one stored on the last lesson, and colour numbers map back to palette entries.
 */
using System.Threading.Tasks;
using Services.HelperClassesForDataServices;
using Xamarin.Forms;

namespace Services.HelperClasses
{
    /// <summary>
    /// Lessons take their colours in turn, so that neighbouring lessons on the diary differ.
    /// </summary>
    public class ColourSelector : IColourSelector
    {
        private static readonly Color[] Colours =
        {
            Color.FromHex("#116EA8"), Color.FromHex("#E67E22"), Color.FromHex("#27AE60"),
            Color.FromHex("#8E44AD"), Color.FromHex("#C0392B"), Color.FromHex("#16A085")
        };

        private readonly ILessonsServices _lessonsServices;

        public ColourSelector(ILessonsServices lessonsServices)
        {
            _lessonsServices = lessonsServices;
        }

        public int GetNextColourIntValue(int previousColour)
        {
            // Wraps after the last slot: 5 gives 0.
            return (previousColour + 1) % Colours.Length;
        }

        public Color GetColorFromInt(int colourIntValue)
        {
            // The double modulo keeps negative numbers in range: -1 gives (-1 % 6 + 6) % 6 = 5.
            return Colours[(colourIntValue % Colours.Length + Colours.Length) % Colours.Length];
        }

        public async Task<Color> GetColor()
        {
            return GetColorFromInt(await GetColorInt());
        }

        /// <summary>
        /// The colour after the last lesson's.
        /// </summary>
        public async Task<int> GetColorInt()
        {
            var lastLesson = await _lessonsServices.GetLastLesson();
            // With no last lesson, -1 is used, so the first lesson gets slot 0.
            return GetNextColourIntValue(lastLesson?.IntColor ?? -1);
        }
    }
}
