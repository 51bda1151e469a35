/*
 * Keeps the signed-in player's PlayerData in the Firebase Realtime Database under users/<user id>.
 * It writes whenever PlayerDataManager reports a save and reads back whenever
 * AuthenticationManager reports that a user has entered. Both paths take the id from the current
 * Firebase user, so a user must be signed in first.
 */
using System;
using Firebase.Database;
using Firebase.Auth;
using UnityEngine;
using Drasarex.MB.Data;

namespace Drasarex.MB.Core
{
    public class FirebaseDBManager : MonoBehaviour
    {
        private FirebaseAuth Auth { get { return FirebaseManager.Instance.auth; } }
        private DatabaseReference Database { get { return FirebaseManager.Instance.database; } }

        public static event Action<PlayerData> OnDataReceived = (a) => { };
        public static event Action OnDataFailedToLoad = () => { };

        private void OnEnable()
        {
            PlayerDataManager.OnDataSaved += SendDataToDatabase;
            AuthenticationManager.OnUserEnters += GetDataFromDatabase;
        }

        private void OnDisable()
        {
            PlayerDataManager.OnDataSaved -= SendDataToDatabase;
            AuthenticationManager.OnUserEnters -= GetDataFromDatabase;
        }

        /// <summary>
        /// Serializes the whole PlayerData and overwrites the user's node; the write task is not
        /// awaited, so its completion or failure is not observed here.
        /// </summary>
        private void SendDataToDatabase()
        {
            string resultJson = Serializer.Serialize(typeof(PlayerData), PlayerDataManager.PlayerData);

            Database.Child("users").Child(Auth.CurrentUser.UserId).SetRawJsonValueAsync(resultJson);
        }

        /// <summary>
        /// Reports the loaded data through OnDataReceived. OnDataFailedToLoad fires instead when
        /// the read faults or the node holds no JSON, as for a user with nothing saved yet.
        /// </summary>
        private async void GetDataFromDatabase()
        {
            bool isSuccess = false;
            PlayerData data = null;

            string userID = Auth.CurrentUser.UserId;
            
            await FirebaseDatabase.DefaultInstance.GetReference("users/" + userID).GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    Debug.Log("ERROR! Data cant be received.");
                    return ;
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;
                    string json = snapshot.GetRawJsonValue();

                    if (!String.IsNullOrEmpty(json))
                    {
                        data = Serializer.Deserialize(typeof(PlayerData), json) as PlayerData;
                        isSuccess = true;
                    }
                }
            });

            if (isSuccess && data != null)
            {
                OnDataReceived.Invoke(data);
            }
            else
            {
                OnDataFailedToLoad.Invoke();
            }

        }
    }
}
