/*
 * Declares one operation that picks a Xamarin colour from a message length.
 */
using Xamarin.Forms;

namespace Services.HelperClasses
{
    public interface IRemainingCharacterColourFetcher
    {
        Color RemainingCharacterCountColour(int messageLength);
    }
}
