/*
 * Declares one parameterless operation that returns an identifier as a string.
 */
namespace Services.HelperClasses
{
	public interface IAppIdentifierFetcher
	{
        string Identifier();
	}
}
