// Stand-in for Firebase Firestore (the cloud document store): a small working in-memory store with
// collections of documents, add, delete, where-equal queries and completion listeners. A test may
// make the server refuse writes (WriteFailure), as when the network drops.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Tasks;

namespace Firebase.Firestore
{
    public class FirebaseFirestore
    {
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, Java.Lang.Object>>> _collections =
            new Dictionary<string, Dictionary<string, Dictionary<string, Java.Lang.Object>>>();

        public static FirebaseFirestore Instance { get; } = new FirebaseFirestore();

        /// <summary>While set, every add and delete fails with it and changes nothing; only a test sets it.</summary>
        public static Exception WriteFailure { get; set; }

        public CollectionReference Collection(string collectionPath)
        {
            lock (_collections)
            {
                if (!_collections.TryGetValue(collectionPath, out var documents))
                    _collections[collectionPath] = documents = new Dictionary<string, Dictionary<string, Java.Lang.Object>>();
                return new CollectionReference(documents);
            }
        }
    }

    public class Query
    {
        protected readonly Dictionary<string, Dictionary<string, Java.Lang.Object>> Documents;
        private readonly List<(string Field, Java.Lang.Object Value)> _filters;

        internal Query(Dictionary<string, Dictionary<string, Java.Lang.Object>> documents,
            List<(string Field, Java.Lang.Object Value)> filters)
        {
            Documents = documents;
            _filters = filters;
        }

        public Query WhereEqualTo(string field, Java.Lang.Object value) =>
            new Query(Documents, _filters.Append((field, value)).ToList());

        public Task Get()
        {
            lock (Documents)
            {
                // Matching uses Equals, which only the stub's Java.Lang.String compares by value,
                // so any other value matches only the very same object, whereas Firestore compares
                // field values by value.
                var matches = Documents
                    .Where(document => _filters.All(filter =>
                        document.Value.TryGetValue(filter.Field, out var value) && Equals(value, filter.Value)))
                    .Select(document => new DocumentSnapshot(document.Key, new Dictionary<string, Java.Lang.Object>(document.Value)))
                    .ToList();
                return new Task(new QuerySnapshot(matches));
            }
        }
    }

    public class CollectionReference : Query
    {
        internal CollectionReference(Dictionary<string, Dictionary<string, Java.Lang.Object>> documents)
            : base(documents, new List<(string, Java.Lang.Object)>())
        {
        }

        public Task Add(Java.Lang.Object data)
        {
            // Firestore queues writes made offline and finishes them later instead of failing
            // them, while here WriteFailure fails the call at once.
            if (FirebaseFirestore.WriteFailure != null) return new Task(null, FirebaseFirestore.WriteFailure);
            var document = Document(Guid.NewGuid().ToString("N"));
            // Only a Java.Util.HashMap is accepted, and any other object throws an invalid cast,
            // whereas Firestore also takes other maps and plain objects.
            lock (Documents) Documents[document.Id] = new Dictionary<string, Java.Lang.Object>(((Java.Util.HashMap)data).Entries);
            return new Task(document);
        }

        public DocumentReference Document(string documentPath) => new DocumentReference(documentPath, Documents);
    }

    public class DocumentReference : Java.Lang.Object
    {
        private readonly Dictionary<string, Dictionary<string, Java.Lang.Object>> _documents;

        internal DocumentReference(string id, Dictionary<string, Dictionary<string, Java.Lang.Object>> documents)
        {
            Id = id;
            _documents = documents;
        }

        public string Id { get; }

        public Task Delete()
        {
            if (FirebaseFirestore.WriteFailure != null) return new Task(null, FirebaseFirestore.WriteFailure);
            lock (_documents) _documents.Remove(Id);
            return new Task(null);
        }
    }

    public class QuerySnapshot : Java.Lang.Object
    {
        internal QuerySnapshot(IList<DocumentSnapshot> documents) => Documents = documents;
        public IList<DocumentSnapshot> Documents { get; }
    }

    public class DocumentSnapshot : Java.Lang.Object
    {
        private readonly Dictionary<string, Java.Lang.Object> _data;

        internal DocumentSnapshot(string id, Dictionary<string, Java.Lang.Object> data)
        {
            Id = id;
            _data = data;
        }

        public string Id { get; }

        public Java.Lang.Object Get(string field) => _data.TryGetValue(field, out var value) ? value : null;
    }
}
