/*
 * Produces a portable copy of the database: it resolves the file path, zips that file through the
 * compressor, and returns the zip bytes serialized as JSON, which Json.NET writes as one base64
 * string.
 */
using Newtonsoft.Json;

namespace DataServices.DbCompressorFiles;

public class CompressedDatabaseByteArrayFetcher : ICompressedDatabaseByteArrayFetcher
{
    private readonly IDatabaseCompressor _databaseCompressor;
    private readonly IDbPathFetcher _dbPathFetcher;

    public CompressedDatabaseByteArrayFetcher(IDatabaseCompressor databaseCompressor, IDbPathFetcher dbPathFetcher)
    {
        _databaseCompressor = databaseCompressor;
        _dbPathFetcher = dbPathFetcher;
    }

    public string FetchBytes()
    {
        var dbPath = _dbPathFetcher.GetDbPath();
        var result = _databaseCompressor.CompressDatabase(dbPath);
        return JsonConvert.SerializeObject(result);
    }
}
