// Stand-in for the Unity engine: scenes built by host-registered builders, single and additive loads, unload, sceneLoaded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal string name;
        internal int handle;
        internal bool loaded, building;
    }

    public struct Scene
    {
        internal SceneData data;
        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;
        public int handle => data?.handle ?? 0;
    }

    public class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<(int frame, Action action)> pending = new List<(int, Action)>();
        static SceneData active, buildingScene;
        static int nextHandle;
        internal static SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", loaded = true, handle = -1 };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void Register(string name, Action build) => builders[name] = build;

        internal static void ResetScenes()
        {
            scenes.Clear(); pending.Clear(); active = buildingScene = null; sceneLoaded = null;
            DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", loaded = true, handle = -1 };
        }

        /// <summary>Where a new root object goes: the scene being built, else the active one.</summary>
        internal static SceneData SceneForNewObjects => buildingScene ?? active ?? DontDestroyScene;

        public static Scene GetActiveScene() => new Scene { data = active };

        /// <summary>Loads a scene at once (the host's first scene).</summary>
        public static void LoadScene(string sceneName) => Load(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation();
            // The load always finishes on a fixed schedule: progress reaches 0.9 on the next frame
            // and the load completes on the frame after. In Unity the number of frames depends on
            // the scene.
            pending.Add((Engine.Frame + 1, () => op.progress = 0.9f));
            pending.Add((Engine.Frame + 2, () => { Load(sceneName, mode); op.Finish(); }));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // Only a loaded scene with this name can be unloaded, and the last loaded scene is
            // accepted too. Unity refuses to unload the last loaded scene.
            var scene = scenes.FirstOrDefault(s => s.name == sceneName && s.loaded);
            if (scene == null) return null;
            var op = new AsyncOperation();
            pending.Add((Engine.Frame + 1, () => { Unload(scene); op.Finish(); }));
            return op;
        }

        internal static void ProcessPending()
        {
            foreach (var item in pending.Where(p => p.frame <= Engine.Frame).ToArray())
            {
                pending.Remove(item);
                item.action();
            }
        }

        /// <summary>
        /// The whole load runs inside this call, so LoadScene returns with the scene built and
        /// sceneLoaded already raised. Unity makes a scene loaded with LoadScene ready only in the
        /// next frame.
        /// </summary>
        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) foreach (var s in scenes.ToArray()) Unload(s);
            var scene = new SceneData { name = sceneName, handle = ++nextHandle, building = true };
            scenes.Add(scene);
            if (mode == LoadSceneMode.Single || active == null) active = scene;
            buildingScene = scene;
            try { builders[sceneName](); }
            finally { buildingScene = null; }
            scene.building = false;
            scene.loaded = true;
            // Awake and OnEnable in the order the objects were made, so the host's build order is the execution order.
            foreach (var go in Engine.objects.Where(o => o.Scene == scene).ToArray())
                if (!go.destroyed) go.RefreshSelf();
            sceneLoaded?.Invoke(new Scene { data = scene }, mode);
        }

        static void Unload(SceneData scene)
        {
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && go.ownScene == scene && go.transform.parent == null) Object.DestroyNow(go);
            scene.loaded = false;
            scenes.Remove(scene);
            if (active == scene) active = scenes.FirstOrDefault();
        }
    }
}
