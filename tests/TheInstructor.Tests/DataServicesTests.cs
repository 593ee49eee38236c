/*
 * Tests the data layer directly, without starting the app. Repository_round_trip sends a
 * ClientDataModel row through insert, both forms of Get, update, a filtered GetItems and delete.
 * Backup_then_restore restores a compressed copy of the database file over a zeroed file and
 * expects it back byte for byte. Bad_backup_data_is_refused expects an empty zip and JSON that is
 * not bytes to be refused. The first two tests call SQLiteHelper.Init before they touch the
 * tables.
 */
using DataServices.DbCompressorFiles;
using TheInstructor.DataServices;
using TheInstructor.DataServices.Domain;
using TheInstructor.DataServices.Repositories;
using Xunit;

namespace TheInstructor.Tests;

public class DataServicesTests
{
    [Fact]
    public async Task Repository_round_trip_over_the_created_tables()
    {
        await SQLiteHelper.Init();
        var repo = new Repository<ClientDataModel>();
        var client = new ClientDataModel { FirstName = "RoundTrip", PhoneNumber = "0700", Address = "1 Lane" };

        // Insert is expected to return 1 and to fill in the new Id on the same object.
        Assert.Equal(1, await repo.Insert(client));
        Assert.True(client.Id > 0);

        Assert.Equal("RoundTrip", (await repo.Get(client.Id))!.FirstName);
        Assert.Equal(client.Id, (await repo.Get(x => x.FirstName == "RoundTrip")).Id);

        client.Passed = true;
        Assert.Equal(1, await repo.Update(client));
        // The filter combines name and the updated Passed flag, so exactly one row proves that the
        // update was stored.
        Assert.Single(await repo.GetItems(x => x.FirstName == "RoundTrip" && x.Passed));

        Assert.Equal(1, await repo.Delete(client));
        // After delete, both Get forms are expected to return null rather than throw.
        Assert.Null(await repo.Get(client.Id));
        Assert.Null(await repo.Get(x => x.FirstName == "RoundTrip"));
    }

    [Fact]
    public async Task Backup_then_restore_brings_the_database_file_back_byte_for_byte()
    {
        await SQLiteHelper.Init();
        var path = new DbPathFetcher().GetDbPath();
        var original = File.ReadAllBytes(path);

        var backup = new CompressedDatabaseByteArrayFetcher(new DatabaseCompressor(), new DbPathFetcher()).FetchBytes();
        // Overwrites the file with zeroes of the same length, so only a real restore can make it
        // equal to the original again.
        File.WriteAllBytes(path, new byte[original.Length]);
        new CompressedDatabaseRestorer(new DatabaseDeCompressor(), new DbPathFetcher()).RestoreDatabase(backup);

        Assert.Equal(original, File.ReadAllBytes(path));
    }

    [Fact]
    public void Bad_backup_data_is_refused()
    {
        // An empty zip: only the end-of-central-directory record, so no entry.
        var emptyZip = new byte[22];
        new byte[] { 0x50, 0x4B, 0x05, 0x06 }.CopyTo(emptyZip, 0);
        Assert.Throws<ArgumentException>(() => new DatabaseDeCompressor().DecompressDatabase(emptyZip));
        var restorer = new CompressedDatabaseRestorer(new DatabaseDeCompressor(), new DbPathFetcher());
        // A JSON object where the serialized byte array should be must throw ArgumentException.
        Assert.Throws<ArgumentException>(() => restorer.DeserializeByteArray("{\"not\":\"bytes\"}"));
    }
}
