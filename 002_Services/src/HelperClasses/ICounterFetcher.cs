/*
 * Declares one operation that derives an integer counter from a message length.
 */
namespace Services.HelperClasses
{
    public interface ICounterFetcher
    {
        int Counter(int messageLength);
    }
}
