namespace DataServices.DbCompressorFiles;

/// <summary>
///     Defines a contract for fetching a compressed database byte array.
/// </summary>
public interface ICompressedDatabaseByteArrayFetcher
{
    /// <summary>
    ///     Fetches the bytes of a compressed database.
    /// </summary>
    /// <returns>The byte array of the compressed database.</returns>
    string FetchBytes();
}
