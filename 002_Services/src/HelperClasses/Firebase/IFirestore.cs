/*
 * Declares a backup store that takes a compressed database as a string, returns it and its date,
 * and deletes it.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses.Firebase
{
    public interface IFirestore
    {
        Task<bool> InsertDatabaseBackup(string compressedDbBytes);
        Task<string> GetDatabaseBackup();
        Task<string> GetDatabaseBackupDate();
        Task<bool> DeleteBackup();
    }
}
