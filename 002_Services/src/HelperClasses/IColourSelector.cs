/*
 * Declares colour helpers that step to the next colour int, convert ints to Xamarin colours, and
 * fetch either form asynchronously.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Services.HelperClasses
{
    public interface IColourSelector
    {
        int GetNextColourIntValue(int previousColour);
        Color GetColorFromInt(int colourIntValue);
        Task<Color> GetColor();
        Task<int> GetColorInt();
    }
}
