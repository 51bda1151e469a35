/*
 * Drives the game's scene loading through one persistent instance. The first instance starts the
 * startup load from Awake: behind a fade it loads asset bundles, starts loading the menu scene
 * additively, and waits for a login or no-connection signal while AuthenticationManager asks for a
 * login check. It then reports scene progress and unloads the pregame scene behind another fade.
 * Later changes go through LoadScene, which replaces the open scenes and raises OnSceneLoaded once
 * the closing fade ends. Static events let other code react to each stage.
 */
using Drasarex.MB.Data;
using Google2u;
using Drasarex.MB.UI;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Drasarex.MB.Core
{
    public class Loader : MonoBehaviour
    {
        public static Loader Instance { get; private set; }

        [SerializeField] private ProgressBar progressBar = null;
        [SerializeField] private Fader fader = null;

        /// <summary>
        /// Set by either AuthenticationManager event and never reset, so the login wait in
        /// StartLoadGame passes at most once per instance.
        /// </summary>
        private bool userLoggedIn = false;
        /// <summary>
        /// Assigned only inside the fade callback in LoadGame, so LoadingGameCoroutine is null
        /// until that first fade completes.
        /// </summary>
        private Coroutine loadingGameCoroutine = null;
        public Coroutine LoadingGameCoroutine { get { return loadingGameCoroutine; } }

        /// <summary>
        /// Each event starts with an empty delegate, so raising it needs no null check even with no
        /// subscribers.
        /// </summary>
        public static event Action OnStartGameLoading = delegate { };
        public static event Action OnSceneLoaded = delegate { };
        public static event Action OnScenePreLoad = delegate { };
        public static event Action OnDataLoaded = delegate { };
        public static event Action OnAssetsLoaded = delegate { };

        /// <summary>
        /// Only the first instance survives and starts loading; later copies destroy their own
        /// object.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
                StartGameLoading();
            }
            else Destroy(gameObject);
        }

        private void OnEnable()
        {
            AuthenticationManager.OnUserEnters += OnUserLoggedIn;
            AuthenticationManager.OnNoInternetConnection += OnUserLoggedIn;
        }

        private void OnDisable()
        {
            AuthenticationManager.OnUserEnters -= OnUserLoggedIn;
            AuthenticationManager.OnNoInternetConnection -= OnUserLoggedIn;
        }

        private void Start()
        {
            Application.targetFrameRate = 60;
        }

        private void StartGameLoading()
        {
            progressBar.Activate();
            LoadGame(Constant.MENU_SCENE);
            OnStartGameLoading();
        }

        private void LoadGame(string sceneName)
        {
            // The startup coroutine and OnScenePreLoad wait for this fade to finish.
            fader.FadeInOut(false, 1f, () =>
            {
                OnScenePreLoad();
                loadingGameCoroutine = StartCoroutine(StartLoadGame(sceneName));
            });
        }

        private IEnumerator StartLoadGame(string sceneName)
        {
            // Progress is shown as step currentIndex of indexCount.
            int currentIndex = 1;
            int indexCount = 5;

            AssetBundlesManager.Instance.LoadBundlesManually();
            Debug.Log("Dont check asset bundles!!");
            // Jumps straight to step 4, and the increment below makes scene loading step 5 of 5.
            currentIndex = 4;
            yield return null;

            progressBar.UpdateProgress(DB.Localize(LocalizationData.rowIds.ID_LOADING_ASSETS), 1f, currentIndex, indexCount);

            progressBar.UpdateProgress(DB.Localize(LocalizationData.rowIds.ID_LOADING_ASSETS), 1f, currentIndex, indexCount);
            currentIndex++;

            // Additive mode keeps the pregame scene open until the final fade unloads it.
            AsyncOperation loadingScene = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

            OnAssetsLoaded();

            while (!userLoggedIn && AuthenticationManager.Instance.CheckLogIn) yield return null;

            while (!loadingScene.isDone)
            {
                progressBar.UpdateProgress(DB.Localize(LocalizationData.rowIds.ID_LOADING_SCENE), loadingScene.progress, currentIndex, indexCount);
                yield return null;
            }

            OnDataLoaded();

            progressBar.UpdateProgress(DB.Localize(LocalizationData.rowIds.ID_LOADING_SCENE), 1f, currentIndex, indexCount);

            // The pregame scene is unloaded and the bar hidden only after this fade completes.
            fader.FadeInOut(true, 1f, () =>
            {
                SceneManager.UnloadSceneAsync(Constant.PREGAME_SCENE);
                fader.FadeInOut(false, 1f, null);
                progressBar.Deactivate();
            });
        }

        private void OnUserLoggedIn()
        {
            userLoggedIn = true;
        }

        /// <summary>
        /// Public entry for scene changes after startup; OnScenePreLoad fires once the first fade
        /// ends.
        /// </summary>
        public void LoadScene(string sceneName)
        {
            fader.FadeInOut(true, 1f, () =>
            {
                OnScenePreLoad();
                fader.FadeInOut(false, 1f, null);
                StartCoroutine(StartLoadScene(sceneName));
            });
        }

        private IEnumerator StartLoadScene(string sceneName)
        {
            progressBar.Activate();

            yield return WaitFor.GetWaitForSecond(1f);

            int currentIndex = 1;
            int indexCount = 1;

            // Single mode closes the open scenes; the loader survives through DontDestroyOnLoad.
            AsyncOperation loadingScene = SceneManager.LoadSceneAsync(sceneName);

            // Also waits for the fader, so the bar keeps updating until the fade started in
            // LoadScene has ended.
            while (!loadingScene.isDone || fader.isFading)
            {
                progressBar.UpdateProgress(DB.Localize(LocalizationData.rowIds.ID_LOADING_SCENE), loadingScene.progress, currentIndex, indexCount);
                yield return null;
            }

            progressBar.UpdateProgress(DB.Localize(LocalizationData.rowIds.ID_LOADING_SCENE), 1f, currentIndex, indexCount);

            yield return WaitFor.GetWaitForSecond(0.5f);

            fader.FadeInOut(true, 1f, () =>
            {
                // OnSceneLoaded waits for both fades to finish.
                fader.FadeInOut(false, 1f, delegate
                {
                    OnSceneLoaded();
                });
                progressBar.Deactivate();
            });
        }
    }
}
