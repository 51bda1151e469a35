/*
 * Signs a player into Firebase Authentication with an email and password built from the device
 * identifier, and creates that account when sign-in fails; it also handles anonymous sign-in,
 * linking an email credential and unlinking a provider. Control starts from static events.
 * FirebaseManager.OnFirebaseInited runs Init, which captures the auth object and the default
 * credentials. Loader.OnAssetsLoaded then starts a connectivity check that signs in with those
 * credentials, and AuthenticationWindow buttons reach the same handlers. Each async operation
 * awaits a ContinueWith continuation that sets a local success flag, and results go out through
 * the static events, with OnUserEnters marking a signed-in user.
 */
using Drasarex.MB.Data;
using Drasarex.MB.UI;
using Firebase;
using Firebase.Auth;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Drasarex.MB.Core
{
    public class AuthenticationManager : MonoBehaviour
    {
        /// <summary>
        /// When false, OnEnable subscribes to nothing, so no sign-in of any kind starts from this
        /// component.
        /// </summary>
        [SerializeField] private bool checkLogIn = true;

        private FirebaseAuth auth;
        /// <summary>
        /// Every event starts with an empty handler, so Invoke never meets a null delegate even
        /// when nobody has subscribed.
        /// </summary>
        public static event Action OnUserEnters = () => { };
        public static event Action OnNewUserEnter = () => { };
        public static event Action OnNoInternetConnection = () => { };
        public static event Action<AuthenticationUserData> OnCurrentUserChanged = (a) => { };
        public static event Action OnOperationFailed = () => { };

        public static AuthenticationManager Instance { get; private set; }
        public bool CheckLogIn { get { return checkLogIn; } }
        /// <summary>
        /// Holds the credentials and Firebase user id of the current session; sign-in and unlink
        /// replace it, while anonymous sign-in and linking change only its userID.
        /// </summary>
        public AuthenticationUserData UserData { get; private set; }

        private void Awake()
        {
            // The first instance becomes the singleton and is kept across scene loads; any later
            // copy destroys its own GameObject.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else Destroy(gameObject);
        }

        /// <summary>
        /// Runs when Firebase reports it is ready; every sign-in path dereferences auth, so this
        /// call must come first. The default email pairs the device's unique identifier with a
        /// fixed domain, so each device maps to one stable account.
        /// </summary>
        private void Init()
        {
            auth = FirebaseManager.Instance.auth;

            UserData = new AuthenticationUserData
            {
                email = SystemInfo.deviceUniqueIdentifier + "@asd.com",
                password = "111111"
            };
        }

        private void OnEnable()
        {
            // OnDisable removes these handlers whatever checkLogIn is; removing a handler that was
            // never added has no effect.
            if (checkLogIn)
            {
                AuthenticationWindow.OnSignInClick += SignInUser;
                AuthenticationWindow.OnSignUpClick += CreateNewUser;
                AuthenticationWindow.OnStayAnonymousClick += StayAnonymous;
                AuthenticationWindow.OnLinkAnonymClick += LinkEmail;
                AuthenticationWindow.OnUnlinkClick += UnlinkAccount;

                FirebaseManager.OnFirebaseInited += Init;

                Loader.OnAssetsLoaded += InternetCheck;
            }
        }

        private void OnDisable()
        {
            AuthenticationWindow.OnSignInClick -= SignInUser;
            AuthenticationWindow.OnSignUpClick -= CreateNewUser;
            AuthenticationWindow.OnStayAnonymousClick -= StayAnonymous;
            AuthenticationWindow.OnLinkAnonymClick -= LinkEmail;
            AuthenticationWindow.OnUnlinkClick -= UnlinkAccount;

            FirebaseManager.OnFirebaseInited -= Init;

            Loader.OnAssetsLoaded -= InternetCheck;
        }

        /// <summary>
        /// Creates the account and, on success, signs straight into it with the same credentials; a
        /// failure or cancellation raises OnOperationFailed.
        /// </summary>
        private async void CreateNewUser(AuthenticationUserData userData)
        {
            bool isSuccess = false;
            // Awaiting the continuation rather than the auth task itself means the lambda has
            // finished writing isSuccess before it is read below; cancelled and faulted tasks
            // return early and leave it false.
            await auth.CreateUserWithEmailAndPasswordAsync(userData.email, userData.password).ContinueWith(task => {
                if (task.IsCanceled)
                {
                    Debug.LogError("CreateUserWithEmailAndPasswordAsync was canceled.");
                    return;
                }
                if (task.IsFaulted)
                {
                    Debug.LogError("CreateUserWithEmailAndPasswordAsync encountered an error: " + task.Exception);
                    return;
                }

                // Firebase user has been created.
                isSuccess = true;
                Debug.LogFormat("Firebase user created successfully: {0} ({1})",
                    task.Result.DisplayName, task.Result.UserId);
            });

            if (isSuccess)
            {
                SignInUser(userData);
            }
            else OnOperationFailed.Invoke();
        }

        private void InternetCheck()
        {
            StartCoroutine(StartInternetCheck());
        }

        /// <summary>
        /// Checks reachability up to three times and waits one real-time second after each check,
        /// even a successful one. Example: unreachable then reachable gives two checks, about two
        /// seconds, then sign-in; never reachable gives three checks, about three seconds, then
        /// OnNoInternetConnection.
        /// </summary>
        private IEnumerator StartInternetCheck()
        {
            bool connectionReached = false;
            int timesToCheck = 3;
            int count = 0;

            while (count < timesToCheck && !connectionReached)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Debug.Log("<color=red>No internet connection!</color>");
                }
                else
                {
                    Debug.Log("<color=green>Connection established</color>");
                    connectionReached = true;
                }
                yield return new WaitForSecondsRealtime(1f);

                count++;
            }
            if (connectionReached)
            {
                // Signs in with the device credentials built in Init.
                SignInUser(UserData);
            }
            else
            {
                OnNoInternetConnection.Invoke();
            }
        }

        /// <summary>
        /// Signs in with the given credentials; on success that object becomes UserData with its
        /// userID filled in, and OnUserEnters fires. The error code is not examined, so any failure
        /// falls through to CreateNewUser. That method calls back here when creation succeeds and
        /// raises OnOperationFailed when it does not.
        /// </summary>
        private async void SignInUser(AuthenticationUserData userData)
        {
            bool isSuccess = false;

            await auth.SignInWithEmailAndPasswordAsync(userData.email, userData.password).ContinueWith(task => {
                if (task.IsCanceled)
                {
                    Debug.Log("SignInWithEmailAndPasswordAsync was canceled.");
                    return;
                }
                if (task.IsFaulted)
                {
                    Debug.Log("SignInWithEmailAndPasswordAsync encountered an error");
                    return;
                }

                // The caller's object is kept as UserData, so the userID written on the next line
                // also shows in the caller's reference.
                UserData = userData;
                UserData.userID = task.Result.UserId;
                // The user's Id, unique to the Firebase project.
                // Do not use this value to authenticate with your backend server, if you
                // have one; use FirebaseUser.TokenAsync() instead.
                isSuccess = true;
                Debug.LogFormat("User signed in successfully: {0} ({1})", task.Result.DisplayName, task.Result.UserId);
            });
            if (isSuccess)
            {
                OnUserEnters.Invoke();
            }
            else
            {
                CreateNewUser(userData);

                Debug.LogFormat("Trying to create new user.");
            }
        }

        /// <summary>
        /// Signs in without credentials; only the userID of the existing UserData is replaced, so
        /// the email and password set in Init stay in the object.
        /// </summary>
        private async void StayAnonymous()
        {
            bool isSuccess = false;
            await auth.SignInAnonymouslyAsync().ContinueWith(task => {
                if (task.IsCanceled)
                {
                    Debug.LogError("SignInAnonymouslyAsync was canceled.");
                    return;
                }
                if (task.IsFaulted)
                {
                    Debug.LogError("SignInAnonymouslyAsync encountered an error: " + task.Exception);
                    return;
                }

                UserData.userID = task.Result.UserId;

                // The user's Id, unique to the Firebase project.
                // Do not use this value to authenticate with your backend server, if you
                // have one; use FirebaseUser.TokenAsync() instead.
                isSuccess = true;
                Debug.LogFormat("User signed in successfully: {0} ({1})",
                    task.Result.DisplayName, task.Result.UserId);
            });
            if (isSuccess)
            {
                OnUserEnters.Invoke();
            }
            else OnOperationFailed.Invoke();
        }

        /// <summary>
        /// Returns true when there is no UserData, otherwise true only if newId differs from the
        /// stored userID.
        /// </summary>
        private bool CheckNewAnonymous(string newId)
        {
            bool isNewAnonym = true;
            if (UserData != null)
            {
                isNewAnonym = !UserData.userID.Equals(newId);
            }
            return isNewAnonym;
        }

        /// <summary>
        /// Attaches an email credential to the currently signed-in Firebase user, for example an
        /// anonymous one. Only UserData.userID is refreshed, not its email or password.
        /// </summary>
        private async void LinkEmail(AuthenticationUserData userData)
        {
            Credential credential =
                EmailAuthProvider.GetCredential(userData.email, userData.password);

            bool isSuccess = false;
            await auth.CurrentUser.LinkWithCredentialAsync(credential).
                ContinueWith(task => {
                    if (task.IsCanceled)
                    {
                        Debug.LogError("LinkWithCredentialAsync was canceled.");
                        return;
                    }
                    if (task.IsFaulted)
                    {
                        Debug.LogError("LinkWithCredentialAsync encountered an error: " + task.Exception);
                        return;
                    }

                    UserData.userID = task.Result.UserId;

                    isSuccess = true;
                    Debug.LogFormat("Credentials successfully linked to Firebase user: {0} ({1})",
                        task.Result.DisplayName, task.Result.UserId);

                });
            if (isSuccess)
            {
                OnUserEnters.Invoke();
            }
            else OnOperationFailed.Invoke();
        }

        /// <summary>
        /// Unlinks the first provider reported for the current user, and does nothing, with no
        /// event, when the list is empty. On success UserData is replaced by an object holding only
        /// the user id, which OnCurrentUserChanged passes on.
        /// </summary>
        private async void UnlinkAccount()
        {
            var providersList = auth.CurrentUser.ProviderData.ToList();
            if (providersList.Count > 0)
            {
                bool isSuccess = false;

                providersList.ForEach((IUserInfo item) =>
                {
                    Debug.Log("Provider ID: " + item.ProviderId);
                });
                await auth.CurrentUser.UnlinkAsync(providersList[0].ProviderId).ContinueWith(task =>
                {
                    if (task.IsCanceled)
                    {
                        Debug.LogError("UnlinkAsync was canceled.");
                        return;
                    }
                    if (task.IsFaulted)
                    {
                        Debug.LogError("UnlinkAsync encountered an error: " + task.Exception);
                        return;
                    }

                    UserData = new AuthenticationUserData
                    {
                        userID = task.Result.UserId
                    };
                    isSuccess = true;
                    Debug.LogFormat("Credentials successfully unlinked from user: {0} ({1})",
                        task.Result.DisplayName, task.Result.UserId);
                });

                if (!isSuccess)
                {
                    OnOperationFailed.Invoke();
                    return;
                }
                OnCurrentUserChanged.Invoke(UserData);
            }
        }

        /// <summary>
        /// Returns the message of the first FirebaseException among the flattened inner exceptions,
        /// or an empty string when none of them is a FirebaseException.
        /// </summary>
        private string GetErrorMsg(AggregateException ex)
        {
            FirebaseException firebaseEx = null;
            foreach (var exception in ex.Flatten().InnerExceptions)
            {
                firebaseEx = exception as FirebaseException;
                if (firebaseEx != null) { break; }
            }
            if (firebaseEx != null)
            {
                return firebaseEx.Message;
            }
            return "";
        }

        /// <summary>
        /// Flatten unwraps nested AggregateExceptions. Only the first FirebaseException is
        /// compared, so a later one with the wanted code is missed, and the result is false when
        /// there is none.
        /// </summary>
        private bool CheckError(AggregateException exception, int firebaseExceptionCode)
        {
            FirebaseException firebaseEx = null;
            foreach (var ex in exception.Flatten().InnerExceptions)
            {
                firebaseEx = ex as FirebaseException;
                if (firebaseEx != null) { break; }
            }
            if (firebaseEx != null)
            {
                if (firebaseEx.ErrorCode == firebaseExceptionCode)
                {
                    return true;
                }
                else return false;
            }
            return false;
        }
    }
}
