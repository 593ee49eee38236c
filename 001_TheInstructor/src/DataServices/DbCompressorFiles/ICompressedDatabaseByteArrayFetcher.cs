namespace DataServices.DbCompressorFiles;

/// <summary>
///     Defines a contract for fetching a compressed database byte array.
/// </summary>
public interface ICompressedDatabaseByteArrayFetcher
{
    /// <summary>
    ///     Fetches the bytes of a compressed database.
    /// </summary>
    /// <returns>The compressed database's bytes as JSON (a base64 string).</returns>
    string FetchBytes();
}
