/*
 * Moves the compressed local database to and from a Firestore backup. An upload needs a signed-in
 * user, checked through IFirebaseAuthHelper, and sends whatever
 * ICompressedDatabaseByteArrayFetcher returns. A restore downloads the backup and hands it to
 * ICompressedDatabaseRestorer. The restore, backup-date and delete calls make no sign-in check,
 * and each one writes any exception to the console and rethrows it.
 */
using System;
using System.Threading.Tasks;
using DataServices.DbCompressorFiles;

namespace Services.HelperClasses.Firebase
{
    public class FireBaseDatabaseHelper : IFireBaseDatabaseHelper
    {
        private readonly IFirestore _firestore;
        private readonly ICompressedDatabaseByteArrayFetcher _compressedDatabaseByteArrayFetcher;
        private readonly IFirebaseAuthHelper _authHelper;
        private readonly ICompressedDatabaseRestorer _compressedDatabaseRestorer;

        public FireBaseDatabaseHelper(IFirestore firestore,
            ICompressedDatabaseByteArrayFetcher compressedDatabaseByteArrayFetcher,
            IFirebaseAuthHelper authHelper, ICompressedDatabaseRestorer compressedDatabaseRestorer)
        {
            _firestore = firestore;
            _compressedDatabaseByteArrayFetcher = compressedDatabaseByteArrayFetcher;
            _authHelper = authHelper;
            _compressedDatabaseRestorer = compressedDatabaseRestorer;
        }

        public async Task<bool> InsertDatabaseBackup()
        {
            // Without a signed-in user, the upload is skipped and false is returned before the
            // database is read.
            if (!_authHelper.IsAuthenticated())
            {
                return false;
            }

            var byteArrayString = _compressedDatabaseByteArrayFetcher.FetchBytes();
            return await _firestore.InsertDatabaseBackup(byteArrayString);
        }

        public async Task<bool> RestoreDatabaseBackup()
        {
            try
            {
                var databaseBackup = await _firestore.GetDatabaseBackup();
                // True is returned only after the restorer finishes. A failure in either the
                // download or the restore reaches the caller as an exception, never as false.
                _compressedDatabaseRestorer.RestoreDatabase(databaseBackup);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        public async Task<string> GetDatabaseBackupDate()
        {
            try
            {
                return await _firestore.GetDatabaseBackupDate();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        public async Task<bool> UnsubscribeUserDeleteBackup()
        {
            try
            {
                // Like the restore, this reports failure by rethrowing, so true is the only value
                // it returns.
                await _firestore.DeleteBackup();
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }
    }
}
