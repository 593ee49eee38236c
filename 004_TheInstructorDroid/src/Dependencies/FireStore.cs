/*
 * Stores and reads one compressed database backup per signed-in user in the Firestore collection
 * databaseBackups. Each backup is a document holding the user id, the backup string and a UTC date
 * string. Reads go through FetchDatabase, which queries on userId with this object as completion
 * listener and polls until OnComplete fills the shared fields. The public getters fetch and then
 * return one of those fields. A save first deletes the user's existing backup, found by the same
 * fetch, so it replaces rather than adds. Because results pass through instance fields, calls on
 * one instance need to run one at a time.
 */
using System;
using Android.Gms.Extensions;
using Firebase.Auth;
using Firebase.Firestore;
using Java.Util;
using System.Collections.Generic;
using System.Threading.Tasks;
using Services.HelperClasses.Firebase;

namespace TheInstructor.Droid.Dependencies
{
    public class FireStore : Java.Lang.Object, IFirestore, Android.Gms.Tasks.IOnCompleteListener
    {
        /// <summary>
        /// These three fields hold values from the last matching document, or empty strings when
        /// the user has no backup.
        /// </summary>
        string compressedDbJsonString;
        string idString;
        string backupDate;
        /// <summary>
        /// Set false at the start of each fetch and true by OnComplete; the polling loop waits on
        /// it.
        /// </summary>
        bool hasCompleted;
        Exception queryException;

        public async Task<bool> InsertDatabaseBackup(string compressedDbBytes)
        {
            try
            {
                // Runs first so the user keeps a single backup document; if the delete throws,
                // nothing new is written.
                await DeleteExistingDatabaseIfAny();

                var dict = DatabaseDocumentToBeSaved(compressedDbBytes);
                // Awaited, so true means the write is stored; a failed write throws.
                await CollectionReference().Add(new HashMap(dict)).AsAsync<DocumentReference>();
                
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        
        public async Task<string> GetDatabaseBackupDate()
        {
            await FetchDatabase();

            return backupDate;
        }



        public async Task<bool> DeleteBackup()
        {
            return await DeleteExistingDatabaseIfAny();
        }


        
        public async Task<string> GetDatabaseBackup()
        {
            await FetchDatabase();

            return compressedDbJsonString;
        }

        
        
        private Dictionary<string, Java.Lang.Object> DatabaseDocumentToBeSaved(string compressedDbBytes)
        {
            Dictionary<string, Java.Lang.Object> dict = new Dictionary<string, Java.Lang.Object>();

            // Empty when nobody is signed in, since CurrentUserUid returns an empty string then.
            dict.Add("userId", CurrentUserUid());
            dict.Add("database", compressedDbBytes);
            // DateTime.ToString uses the current culture, so the stored date text follows the
            // device's settings.
            dict.Add("date", DateTime.UtcNow.ToString());
            return dict;
        }

        
        private async Task<bool> DeleteExistingDatabaseIfAny()
        {
            var collection = CollectionReference();
            
            // Called only to fill idString with the user's backup document id; the returned string
            // is not used.
            await GetDatabaseBackup();

            // Empty means the query found no backup, so there is nothing to delete.
            if (string.IsNullOrEmpty(idString))
            {
                return true;
            }
            
            var docRef = collection.Document(idString);
            // Awaited, so a failed delete throws instead of reporting success.
            await docRef.Delete().AsAsync<Java.Lang.Object>();
         
            return true;
        }


        
        
        private string CurrentUserUid()
        {
            var user = FirebaseAuth.Instance.CurrentUser;

            if (user != null)
            {
                return user.Uid;
            }
            else
            {
                return "";
            }
        }


        
        private async Task FetchDatabase()
        {
            hasCompleted = false;
            queryException = null;
            
            var collection = CollectionReference();
            Query whereQuery = collection.WhereEqualTo("userId", CurrentUserUid());
            // Get runs asynchronously and calls OnComplete on this instance when it finishes.
            whereQuery.Get().AddOnCompleteListener(this);
            

            // Polls every 100 ms up to 1000 times, giving up after about 100 seconds; a timeout
            // or a failed query throws, so no earlier query's values are used.
            for (var i = 0; i < 1000; i++)
            {
                await Task.Delay(100);
                if(hasCompleted) break;
            }
            if (!hasCompleted) throw new TimeoutException("The backup query did not complete");
            if (queryException != null) throw new Exception(queryException.Message);
        }


        private CollectionReference CollectionReference()
        {
            return FirebaseFirestore.Instance.Collection("databaseBackups");
        }
        
        
        
        
        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            if (task.IsSuccessful)
            {
                // Cleared first so a user with no backup gets empty strings.
                compressedDbJsonString = string.Empty;
                idString = string.Empty;
                backupDate = string.Empty;

                QuerySnapshot documentSnapshots = (QuerySnapshot) task.Result;
                // When several documents match, the fields keep the last document's values, and a
                // delete removes only that one.
                foreach (var snapshot in  documentSnapshots.Documents)
                {
                    compressedDbJsonString = snapshot.Get("database").ToString();
                    idString = snapshot.Id;
                    backupDate = snapshot.Get("date").ToString();
                }
            }
            else
            {
                compressedDbJsonString = string.Empty;
                // FetchDatabase rethrows this message after polling stops.
                queryException = task.Exception;
            }
            
            // Set last, after the fields are written, so the polling loop only sees finished
            // values.
            hasCompleted = true;
        }


        
    }
}
