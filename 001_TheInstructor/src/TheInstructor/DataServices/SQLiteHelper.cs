/*
 * Owns one shared async SQLite connection to the file named by DbPathFetcher and creates it lazily
 * on first use. Init creates or updates every table the app stores. DeleteDatabaseTables empties
 * those same tables but keeps their schemas. Both go through GetConnection, so the connection
 * exists before either one runs.
 */
using DataServices.DbCompressorFiles;
using SQLite;

namespace TheInstructor.DataServices;
public static class SQLiteHelper
{
    private static readonly IDbPathFetcher _dbPathFetcher = new DbPathFetcher();
    /// <summary>
    /// This is cached by the first GetConnection call and never reset here.
    /// </summary>
    private static SQLiteAsyncConnection connection;

    /// <summary>
    /// This creates our database tables
    /// </summary>
    public static async Task Init()
    {
        // CreateTableAsync creates a missing table and adds new columns to an existing one, so
        // calling Init repeatedly leaves existing data in place.
        var conn = GetConnection();
        await conn.CreateTableAsync<Domain.AccessLogDataModel>();
        await conn.CreateTableAsync<Domain.ApplicationDataModel>();
        await conn.CreateTableAsync<Domain.ClientDataModel>();
        await conn.CreateTableAsync<Domain.ExceptionLogDataModel>();
        await conn.CreateTableAsync<Domain.JobDataModel>();
        // The global:: prefix is required because, inside TheInstructor.DataServices, the name
        // DataServices would resolve to the nested namespace instead.
        await conn.CreateTableAsync<global::DataServices.Domain.JobProgressReport>();
        await conn.CreateTableAsync<Domain.LessonDataModel>();
        await conn.CreateTableAsync<Domain.LoggedInUserDataModel>();
        await conn.CreateTableAsync<Domain.NoteDataModel>();
        await conn.CreateTableAsync<global::DataServices.Domain.ProgressReport>();
        await conn.CreateTableAsync<global::DataServices.Domain.ProgressReportSectionNote>();
    }

    /// <summary>
    /// This gets our connection
    /// </summary>
    public static SQLiteAsyncConnection GetConnection()
    {
        if (connection != null) {
            return connection;
        }
        // storeDateTimeAsTicks saves DateTime columns as tick integers, so changing it would
        // misread dates that are already stored.
        connection = new SQLiteAsyncConnection(_dbPathFetcher.GetDbPath(), storeDateTimeAsTicks: true);
        return connection;
    }
    /// <summary>
    /// This deletes all our database tables
    /// </summary>
    public static async Task<bool> DeleteDatabaseTables()
    {
        var conn = GetConnection();
        // DeleteAllAsync removes rows but keeps each table, so the tables can be reused without
        // running Init again.
        await conn.DeleteAllAsync<Domain.AccessLogDataModel>();
        await conn.DeleteAllAsync<Domain.ApplicationDataModel>();
        await conn.DeleteAllAsync<Domain.ClientDataModel>();
        await conn.DeleteAllAsync<Domain.ExceptionLogDataModel>();
        await conn.DeleteAllAsync<Domain.JobDataModel>();
        await conn.DeleteAllAsync<global::DataServices.Domain.JobProgressReport>();
        await conn.DeleteAllAsync<Domain.LessonDataModel>();
        await conn.DeleteAllAsync<Domain.LoggedInUserDataModel>();
        await conn.DeleteAllAsync<Domain.NoteDataModel>();
        await conn.DeleteAllAsync<global::DataServices.Domain.ProgressReport>();
        await conn.DeleteAllAsync<global::DataServices.Domain.ProgressReportSectionNote>();
        return true;
    }
}
