/*
 * Declares one operation that maps a message length to text for the remaining characters.
 */
namespace Services.HelperClasses
{
	public interface ICharactersCountFetcher
	{
        string RemainingCharactersCount(int messageLength);
	}
}
