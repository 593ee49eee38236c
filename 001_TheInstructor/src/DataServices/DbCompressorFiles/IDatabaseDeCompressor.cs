namespace DataServices.DbCompressorFiles;

/// <summary>
///     Defines a contract for decompressing a compressed database.
/// </summary>
public interface IDatabaseDeCompressor
{
    /// <summary>
    ///     Decompresses the given byte array representing a compressed database.
    /// </summary>
    /// <param name="compressedData">The byte array of the compressed database.</param>
    /// <returns>An array byte of the decompressed database.</returns>
    byte[] DecompressDatabase(byte[] compressedData);
}
