/*
 * Contract for resolving the full path of the app's database file.
 */
namespace DataServices.DbCompressorFiles;

public interface IDbPathFetcher
{
    string GetDbPath();
}
