// Stand-in for Firebase Realtime Database: a JSON tree kept in firebase_db.json in the data folder, read and written by path.
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        private FirebaseDatabase()
        {
        }

        public DatabaseReference RootReference => new DatabaseReference("");

        public DatabaseReference GetReference(string path) => new DatabaseReference(path);

        private static string FilePath => Path.Combine(Engine.DataPath, "firebase_db.json");

        /// <summary>Reads JSON text as it is: date-like strings stay strings.</summary>
        internal static JToken ParseJson(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JToken.ReadFrom(reader);
        }

        internal static JObject Load() => File.Exists(FilePath) ? (JObject)ParseJson(File.ReadAllText(FilePath)) : new JObject();

        internal static void Save(JObject root)
        {
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(FilePath, root.ToString(Formatting.None));
        }
    }

    public class Query
    {
        internal readonly string[] Segments;
        internal string PathText => string.Join("/", Segments);

        internal Query(string path)
        {
            Segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>A snapshot of what is stored at this path (no data: GetRawJsonValue gives null).</summary>
        public Task<DataSnapshot> GetValueAsync()
        {
            // Each call reads the whole file and returns a task that has already completed,
            // whereas Firebase fetches from the server and finishes later.
            JToken node = FirebaseDatabase.Load();
            foreach (string segment in Segments)
                node = (node as JObject)?[segment];
            string json = node?.ToString(Formatting.None);
            Debug.Log(json == null ? $"[FirebaseDatabase] get {PathText}: no data" : $"[FirebaseDatabase] get {PathText} ({json.Length} bytes)");
            return Task.FromResult(new DataSnapshot(json));
        }
    }

    public sealed class DatabaseReference : Query
    {
        internal DatabaseReference(string path) : base(path)
        {
        }

        /// <summary>
        /// Firebase rejects paths containing '.', '#', '$', '[' or ']'. Here any text is accepted,
        /// and only slashes split it.
        /// </summary>
        public DatabaseReference Child(string pathString) => new DatabaseReference(PathText + "/" + pathString);

        /// <summary>Replaces the value at this path with the given JSON and writes the file.</summary>
        public Task SetRawJsonValueAsync(string jsonValue)
        {
            JToken value = FirebaseDatabase.ParseJson(jsonValue);
            JObject root = FirebaseDatabase.Load();
            if (Segments.Length == 0)
            {
                root = (JObject)value;
            }
            else
            {
                JObject parent = root;
                for (int i = 0; i < Segments.Length - 1; i++)
                {
                    if (!(parent[Segments[i]] is JObject child))
                        parent[Segments[i]] = child = new JObject();
                    parent = child;
                }
                parent[Segments[Segments.Length - 1]] = value;
            }
            // The write reaches the file before an already finished task is returned. Firebase
            // finishes the task only once the server accepts the write, and fails it when the
            // rules deny it.
            FirebaseDatabase.Save(root);
            Debug.Log($"[FirebaseDatabase] set {PathText} ({jsonValue.Length} bytes)");
            return Task.CompletedTask;
        }
    }

    public sealed class DataSnapshot
    {
        private readonly string _json;

        internal DataSnapshot(string json)
        {
            _json = json;
        }

        public string GetRawJsonValue() => _json;
    }
}
