/*
 * Reverses that export: it turns a JSON base64 string back into zip bytes, unpacks them through
 * the decompressor, and writes the result over the database file at the resolved path.
 */
using Newtonsoft.Json;

namespace DataServices.DbCompressorFiles;

/// <summary>
///     Restores the database from a compressed byte array.
/// </summary>
public class CompressedDatabaseRestorer : ICompressedDatabaseRestorer
{
    private readonly IDatabaseDeCompressor _databaseDeCompressor;
    private readonly IDbPathFetcher _dbPathFetcher;

    public CompressedDatabaseRestorer(IDatabaseDeCompressor databaseDeCompressor, IDbPathFetcher dbPathFetcher)
    {
        _databaseDeCompressor = databaseDeCompressor;
        _dbPathFetcher = dbPathFetcher;
    }

    public void RestoreDatabase(string compressedDatabaseString)
    {
        var compressedByteArray = DeserializeByteArray(compressedDatabaseString);

        var decompressedData = _databaseDeCompressor.DecompressDatabase(compressedByteArray);
        // WriteAllBytes creates or overwrites the file, so the whole current database is replaced
        // rather than merged.
        File.WriteAllBytes(_dbPathFetcher.GetDbPath(), decompressedData);
    }

    public byte[] DeserializeByteArray(string json)
    {
        try
        {
            // Json.NET reads a JSON string value here as base64 and decodes it into bytes.
            return JsonConvert.DeserializeObject<byte[]>(json);
        }
        catch (JsonException)
        {
            // Json.NET's reader and serialization errors alike are mapped to ArgumentException.
            throw new ArgumentException("Invalid JSON format or unable to deserialize the byte array.");
        }
    }
}
