// Stand-in for Firebase App: the default app object, the Firebase error type and the editor database-URL setting.
using System;

namespace Firebase
{
    public sealed class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        private FirebaseApp()
        {
        }
    }

    /// <summary>The error a failed Firebase task carries; ErrorCode holds an Auth.AuthError value.</summary>
    public class FirebaseException : Exception
    {
        public int ErrorCode { get; private set; }

        public FirebaseException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        /// <summary>Only printed: the database stand-in keeps its data in the data folder.</summary>
        public static void SetEditorDatabaseUrl(FirebaseApp app, string databaseUrl)
        {
            UnityEngine.Debug.Log("[Firebase] database url " + databaseUrl);
        }
    }
}
