/*
 * Turns the number the injected counter gives for a message length into display text such as
 * "Characters: 12".
 */
namespace Services.HelperClasses
{
    public class CharactersCountFetcher : ICharactersCountFetcher
    {
        private readonly ICounterFetcher _counterFetcher;

        public CharactersCountFetcher(ICounterFetcher counterFetcher)
        {
            _counterFetcher = counterFetcher;
        }

        public string RemainingCharactersCount(int messageLength)
        {
            return $"Characters: {_counterFetcher.Counter(messageLength)}";
        }
    }
}
