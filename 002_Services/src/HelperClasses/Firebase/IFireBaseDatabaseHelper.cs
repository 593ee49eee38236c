/*
 * Declares asynchronous backup operations: insert, restore and delete report success as booleans,
 * and the backup date comes back as a string.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses.Firebase
{
    public interface IFireBaseDatabaseHelper
    {
        Task<bool> InsertDatabaseBackup();
        Task<bool> RestoreDatabaseBackup();
        Task<string> GetDatabaseBackupDate();
        Task<bool> UnsubscribeUserDeleteBackup();
    }
}
