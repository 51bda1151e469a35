/*
 * Persistent singleton that rebuilds the UI for each loaded scene and switches between windows. On
 * sceneLoaded it finds the canvas by tag, creates a hidden background and top panel, registers
 * every Window already under the canvas by WindowType and opens the initial window in the menu
 * scene. OpenWindow keeps one current window, creates windows from prefabs when the scene lacks
 * them, and moves the shared background and top panel under the open window. Pause resume, app
 * suspension and the top panel's back button also route through it.
 */
using System.Collections.Generic;
using UnityEngine;
using Drasarex.MB.Core;
using Drasarex.MB.UI;

namespace Drasarex.MB.UI
{
    public class WindowManager: MonoBehaviour
    {
        public static event System.Action OnWindowOpened = () => { };
        public static event System.Action<UnityEngine.SceneManagement.Scene> OnUIInited = (Scene) => { };
        public static WindowManager Instance { get; private set; }
        public UnityEngine.SceneManagement.Scene CurrentScene { get; private set; }

        [SerializeField]
        private List<GameObject> windowsPrefabs = new List<GameObject>();
        [SerializeField]
        private GameObject topPanelPrefab;
        [SerializeField]
        private GameObject backgroundPrefab;
        [SerializeField]
        private GameObject unavailableButtonPrefab;

        private UnavailablePanel unavailableButton;


        /// <summary>
        /// Keyed by WindowType; refilled on each scene load and extended when a prefab window is
        /// created.
        /// </summary>
        private Dictionary<WindowType, Window> windows = new Dictionary<WindowType, Window>();
        /// <summary>
        /// Window opened last, or null after CloseCurrentWindow.
        /// </summary>
        private Window currentWindow = null;

        private GameObject topPanelObj;
        private GameObject backgroundObj;
        private TopPanel topPanel;

        public WindowType initialWindow = WindowType.Initial;

        public Transform UICanvas { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                // The first instance survives scene loads; later copies destroy themselves, and
                // since Destroy is deferred their OnEnable subscriptions are undone in OnDisable.
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void OnEnable()
        {
            PauseWindow.OnResumeGame += CloseCurrentWindow;
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += InitWindows;
            GameManager.OnAppPaused += SuspendGame;
        }

        private void OnDisable()
        {
            PauseWindow.OnResumeGame -= CloseCurrentWindow;
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= InitWindows;
            GameManager.OnAppPaused -= SuspendGame;
        }

        private void InitWindows(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode loadSceneMode)
        {
            // Canvas is looked up by tag on every load, and all later instantiation parents to it.
            UICanvas = GameObject.FindGameObjectWithTag(Constant.UI_CANVAS_TAG).transform;

            CurrentScene = scene;
            InitBackground();
            InitWindows();
            InitTopPanel(scene);

            // Only the menu scene opens a window automatically; other scenes wait for explicit
            // calls.
            switch (scene.name)
            {
                case Constant.MENU_SCENE:
                    OpenWindow(initialWindow);
                    break;
            }
            OnUIInited(scene);
        }

        private void InitWindows()
        {
            // Includes inactive children, so windows hidden in the scene are registered too.
            var windowObjs = UICanvas?.GetComponentsInChildren(typeof(Window), true);

            // Cleared first so windows from the previous scene are dropped.
            windows.Clear();
            Window window;

            for (int i = 0; i < windowObjs.Length; i++)
            {
                window = windowObjs[i] as Window;

                if (windowObjs[i])
                {
                    // If two windows share a WindowType, the first one found is kept and
                    // initialised; the other is only logged.
                    if (!windows.ContainsKey(window.WindowType))
                    {
                        windows.Add(window.WindowType, window);
                        window.Init();
                    }
                    else
                    {
                        Debug.Log("Window dictionary already contains item: '" + window.WindowType + "'");
                    }
                }
            }
        }


        private void OpenWindow(WindowType windowType)
        {
            if (windows.ContainsKey(windowType))
            {
                if (currentWindow != null) {
                    // Reopening the current window returns early, raising no OnWindowOpened and
                    // not moving the panels.
                    if (currentWindow.WindowType == windowType) {
                        return;
                    }
                    currentWindow.Deactivate();
                }
                windows[windowType].Activate();
                currentWindow = windows[windowType];
            }
            else
            {
                Window window;
                // Not in the scene: the first prefab with a matching WindowType is instantiated
                // under the canvas and registered, so later opens reuse it.
                for (int i = 0; i < windowsPrefabs.Count; i++)
                {
                    window = windowsPrefabs[i].GetComponent<Window>();
                    if (window.WindowType == windowType)
                    {
                        if (currentWindow != null)
                            currentWindow.Deactivate();
                        var newWindowObject = Instantiate(windowsPrefabs[i], UICanvas);
                        currentWindow = newWindowObject.GetComponent<Window>();
                        windows.Add(currentWindow.WindowType, currentWindow);
                        currentWindow.Init();
                        currentWindow.Activate();
                        break;
                    }
                }
            }
            // Fails when no prefab matched, since currentWindow is then unchanged; the error is
            // logged and OnWindowOpened still fires.
            if (currentWindow != null && currentWindow.WindowType == windowType)
            {
                topPanelObj?.SetActive(currentWindow.isHeaderEnabled);
                topPanelObj?.transform.SetParent(currentWindow.GetRoot());
                // Both are made first siblings in turn, so the background ends up first, drawn
                // behind, with the top panel after it.
                topPanelObj?.transform.SetAsFirstSibling();
                backgroundObj?.SetActive(currentWindow.isBackgroundEnabled);
                backgroundObj?.transform.SetParent(currentWindow.GetRoot());
                backgroundObj?.transform.SetAsFirstSibling();
            }
            else
            {
                Debug.LogFormat("ERROR! Cant find window with type: {0}", windowType);
            }
            OnWindowOpened();
        }

        private void InitTopPanel(UnityEngine.SceneManagement.Scene scene)
        {
            if (topPanelPrefab != null)
            {
                topPanelObj = Instantiate(topPanelPrefab, UICanvas);
                topPanelObj.SetActive(false);
                topPanelObj.transform.SetAsLastSibling();
                topPanel = topPanelObj.GetComponent<TopPanel>();
                if (topPanel != null)
                {
                    // Starts as an empty action so the scene-specific handler can be appended; in
                    // other scenes the back button does nothing.
                    var backBtnAction = new System.Action(() => { });
                    switch (scene.name)
                    {
                        case Constant.GAME_SCENE:
                            backBtnAction += CloseCurrentWindow;
                            break;
                        case Constant.MENU_SCENE:
                            backBtnAction += OpenInitial;
                            break;
                    }
                    topPanel.InitBackBtn(backBtnAction);
                }

            }
        }

        private void InitBackground()
        {
            if (backgroundPrefab != null)
            {
                backgroundObj = Instantiate(backgroundPrefab, UICanvas);
                backgroundObj.SetActive(false);
                // First sibling so it draws behind the rest of the canvas.
                backgroundObj.transform.SetAsFirstSibling();
            }
        }
        public void StartGame()
        {
            // Loading triggers sceneLoaded, which rebuilds the UI through InitWindows.
            Loader.Instance.LoadScene(Constant.GAME_SCENE);
        }
        private void CloseCurrentWindow()
        {
            currentWindow?.Deactivate();
            // Clearing it lets a later OpenWindow of the same type activate again instead of
            // returning early.
            currentWindow = null;
        }
        public void OpenChangeSkin() { OpenWindow(WindowType.ChangeSkin); }
        public void OpenInitial() { OpenWindow(WindowType.Initial); }
        public void OpenShop() { OpenWindow(WindowType.Shop); }
        public void OpenAchievements() { OpenWindow(WindowType.Achievements); }
        public void OpenSettings() { OpenWindow(WindowType.Settings); }
        public void OpenBackground() { OpenWindow(WindowType.Background); }
        public void OpenHighScore() { OpenWindow(WindowType.HighScore); }
       
        public void OpenBonusUpgrade() { OpenWindow(WindowType.BonusUpgrade); }
        public void OpenDaily() { OpenWindow(WindowType.Daily); }
        public void OpenPause() { OpenWindow(WindowType.Pause); }
        public void DisplayUnavailableMessage() {
            // Created on first use; a destroyed instance compares equal to null in Unity, so it is
            // recreated.
            if (unavailableButton == null) {
                var unavailableButtonObj = Instantiate(unavailableButtonPrefab, UICanvas);
                unavailableButton = unavailableButtonObj.GetComponent<UnavailablePanel>();
            }
            if (unavailableButton != null) {
                unavailableButton.DisplayMessage();
            }
        }

        private void SuspendGame()
        {
            // App pause opens the pause window only in the game scene.
            if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(Constant.GAME_SCENE)) {
                OpenPause();
            }
        }
        public void ExitApp()
        {
            Application.Quit();
        }
    }
}
