namespace Services.HelperClasses
{
    public class CounterFetcher : ICounterFetcher
    {
        private const int MaximumMessageLength = 512;

        /// <summary>
        /// Characters left of the 512 a message may hold; negative past it.
        /// </summary>
        public int Counter(int messageLength)
        {
            return MaximumMessageLength - messageLength;
        }
    }
}
