using System;
using Firebase.Auth;
using Firebase.Firestore;
using Java.Util;
using System.Collections.Generic;
using System.Threading.Tasks;
using Services.HelperClasses.Firebase;

namespace TheInstructor.Droid.Dependencies
{
    /// <summary>
    /// Implements the Android completion listener so Firestore query results arrive in OnComplete
    /// and fill the fields read by the public methods.
    /// </summary>
    public class FireStore : Java.Lang.Object, IFirestore, Android.Gms.Tasks.IOnCompleteListener
    {
        string compressedDbJsonString;
        string idString;
        string backupDate;
        bool hasCompleted;

        /// <summary>
        /// Deleting first keeps at most one backup per user, since FetchDatabase reads the last
        /// matching document.
        /// </summary>
        public async Task<bool> InsertDatabaseBackup(string compressesDbBytes)
        {
            try
            {
                await DeleteExistingDatabaseIfAny();

                var dict = databaseDocumentToBeSaved(compressesDbBytes);
                // The write is started but not awaited, so true means only that it was issued.
                CollectionReference().Add(new HashMap(dict));
                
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
            var wasDeletedSuccessfully = await DeleteExistingDatabaseIfAny();

            return wasDeletedSuccessfully;
        }


        
        public async Task<string> GetDatabaseBackup()
        {
            await FetchDatabase();

            return compressedDbJsonString;
        }

        
        
        /// <summary>
        /// The userId field is what FetchDatabase filters on; "date" stores the UTC time as text in
        /// the current culture's format.
        /// </summary>
        private Dictionary<string, Java.Lang.Object> databaseDocumentToBeSaved(string compressedDbBytes)
        {
            Dictionary<string, Java.Lang.Object> dict = new Dictionary<string, Java.Lang.Object>();

            dict.Add("userId", CurrentUserUid());
            dict.Add("database", compressedDbBytes);
            dict.Add("date", DateTime.UtcNow.ToString());
            return dict;
        }

        
        private async Task<bool> DeleteExistingDatabaseIfAny()
        {
            var collection = CollectionReference();
            
            // Fills idString with the user's current backup document id, or leaves it empty when
            // there is none.
            await GetDatabaseBackup();

            if (string.IsNullOrEmpty(idString))
            {
                return true;
            }
            
            var docRef = collection.Document(idString);
            // The delete is issued but not awaited.
            docRef.Delete();
         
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
                // With no user signed in, queries filter on an empty userId.
                return "";
            }
        }


        
        private async Task FetchDatabase()
        {
            // Reset so the polling loop waits for this query's OnComplete, not an earlier one.
            hasCompleted = false;
            
            var collection = CollectionReference();
            Query whereQuery = collection.WhereEqualTo("userId", CurrentUserUid());
            whereQuery.Get().AddOnCompleteListener(this);
            

            // Polls every 100 ms up to 1000 times, giving up after about 100 seconds; on timeout
            // the fields keep their previous values.
            for (var i = 0; i < 1000; i++)
            {
                await Task.Delay(100);
                if(hasCompleted) break;
            }
        }


        private CollectionReference CollectionReference()
        {
            var colRef = FirebaseFirestore.Instance.Collection("databaseBackups");

            return colRef;
        }
        
        
        
        
        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            if (task.IsSuccessful)
            {
                // Cleared first so a user with no backup gets empty strings; backupDate is not
                // cleared and can keep an earlier value.
                compressedDbJsonString = string.Empty;
                idString = string.Empty;

                QuerySnapshot documentSnapshots = (QuerySnapshot) task.Result;
                // With several matching documents, the last one enumerated wins.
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
            }
            
            // Set on failure too, so the polling loop ends instead of waiting out the timeout.
            hasCompleted = true;
        }


        
    }
}
