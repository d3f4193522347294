// Small working replacement for Cloud Firestore (a server that can't be had here): documents are kept
// in memory for the whole run, per collection and id, as JSON copies. Firebase.Extensions'
// ContinueWithOnMainThread runs the continuation on the game's main thread, at the next frame.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Firestore
{
    public enum Source { Default, Server, Cache }

    public class FirebaseFirestore
    {
        internal readonly Dictionary<string, JObject> documents = new Dictionary<string, JObject>();
        public static FirebaseFirestore DefaultInstance { get; } = new FirebaseFirestore();
        public CollectionReference Collection(string path) => new CollectionReference { path = path };
    }

    public class CollectionReference
    {
        internal string path;
        public DocumentReference Document(string id) => new DocumentReference { path = path + "/" + id };
    }

    public class DocumentReference
    {
        internal string path;
        static Dictionary<string, JObject> Documents => FirebaseFirestore.DefaultInstance.documents;

        /// <summary>Replaces the document's fields with a copy of the data.</summary>
        public Task SetAsync(object documentData)
        {
            Documents[path] = JObject.FromObject(documentData);
            return Task.CompletedTask;
        }

        public Task<DocumentSnapshot> GetSnapshotAsync(Source source = Source.Default) =>
            Task.FromResult(new DocumentSnapshot { data = Documents.TryGetValue(path, out JObject d) ? (JObject)d.DeepClone() : null });
    }

    public class DocumentSnapshot
    {
        internal JObject data;
        public bool Exists => data != null;
        public T GetValue<T>(string path) => data[path].ToObject<T>();
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            EngineHost.Post(() => continuation(task));
            return Task.CompletedTask;
        }

        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            EngineHost.Post(() => continuation(task));
            return Task.CompletedTask;
        }
    }
}
