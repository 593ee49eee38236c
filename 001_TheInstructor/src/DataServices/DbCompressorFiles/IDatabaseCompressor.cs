namespace DataServices.DbCompressorFiles;

/// <summary>
///     Defines a contract for compressing a database file.
/// </summary>
public interface IDatabaseCompressor
{
    /// <summary>
    ///     Compresses the database file at the specified path.
    /// </summary>
    /// <param name="pathToDatabase">The path to the database file to compress.</param>
    /// <returns>The compressed database as a byte array.</returns>
    byte[] CompressDatabase(string pathToDatabase);
}
