/*
 * Contract for replacing the database with one rebuilt from an exported string.
 */
namespace DataServices.DbCompressorFiles;

public interface ICompressedDatabaseRestorer
{
    void RestoreDatabase(string compressedDatabaseString);
}
