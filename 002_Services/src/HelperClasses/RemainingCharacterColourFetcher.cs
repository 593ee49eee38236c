/*
 * Picks the colour for a remaining-characters counter: red once the counter for the given message
 * length drops below zero, gray otherwise, including at exactly zero.
 */
using Xamarin.Forms;

namespace Services.HelperClasses
{
    public class RemainingCharacterColourFetcher : IRemainingCharacterColourFetcher
    {
        private readonly ICounterFetcher _counterFetcher;

        public RemainingCharacterColourFetcher(ICounterFetcher counterFetcher)
        {
            _counterFetcher = counterFetcher;
        }

        public Color RemainingCharacterCountColour(int messageLength)
        {
            if (_counterFetcher.Counter(messageLength) < 0)
            {
                return Color.Red;
            }

            return Color.Gray;
        }
    }
}
