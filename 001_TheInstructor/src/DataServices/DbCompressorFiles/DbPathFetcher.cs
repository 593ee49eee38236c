using Xamarin.Essentials;

namespace DataServices.DbCompressorFiles;

public class DbPathFetcher : IDbPathFetcher
{
    /// <summary>
    ///     Gets the full path to the SQLite database. + Fixes Missing Database Source Error
    ///     https://stackoverflow.com/questions/38246726/xamarin-open-database
    ///     https://forums.xamarin.com/discussion/55172/xamarin-missing-sqlite-database-source-file-on-ios
    /// </summary>
    /// <returns>
    ///     The full path to the database.
    /// </returns>
    public string GetDbPath()
    {
        // On iOS the file goes in Library, a sibling of Documents. Elsewhere it goes in the app
        // data folder. The file name must stay the same, or both the connection and backups will
        // point at a new, empty file.
        return Path.Combine(
            DeviceInfo.Platform == DevicePlatform.iOS
                ? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                    "..",
                    "Library")
                : FileSystem.AppDataDirectory,
            "driving_instructor.db"
        );
    }
}
