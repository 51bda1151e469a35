/*
 * Keeps the first FirebaseManager as a singleton; in Awake it fills auth and the database root
 * reference, then raises OnFirebaseInited, while later copies destroy their GameObject.
 */
using Firebase.Auth;
using Firebase.Unity.Editor;
using Firebase.Database;
using System;
using UnityEngine;

public class FirebaseManager : MonoBehaviour
{
    [HideInInspector]
    public FirebaseAuth auth;
    [HideInInspector]
    public DatabaseReference database;

    public static FirebaseManager Instance { get; private set; }
    public static event Action OnFirebaseInited = () => { };

    private void Awake() {
        if(Instance == null) {
            Instance = this;
            InitFirebase();
        } else {
            Destroy(gameObject);
        }
    }

    private void InitFirebase() {
        auth = FirebaseAuth.DefaultInstance;
        FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, "https://YOUR-PROJECT-ID.firebaseio.com");
        database = FirebaseDatabase.DefaultInstance.RootReference;

        // Raised inside Awake, so only listeners already subscribed by then hear it.
        OnFirebaseInited();
    }
}
