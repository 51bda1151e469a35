// Stand-in for the Unity engine: the host's side of the simulated main loop (frames, time, messages, main-thread work).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>The one class that is not Unity's: the host steps frames, sends app events and registers scenes here.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public const float FixedTime = 0.02f;

        public static string DataPath = "data";
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static TextWriter Log = Console.Out;
        public static int ScreenWidth = 1080, ScreenHeight = 1920;
        public static Vector3 PointerPosition = new Vector3(540, 960, 0);
        public static int Frame { get; private set; }
        public static bool QuitRequested { get; private set; }

        internal static float time, unscaledTime, deltaTime, timeScale = 1f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool quitPending;

        static readonly List<Action> posted = new List<Action>();
        static readonly MainLoopScheduler scheduler = new MainLoopScheduler();
        static readonly MainLoopContext context = new MainLoopContext();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;
        static Thread mainThread;

        /// <summary>Clears the world: objects, scenes, time, prefs cache; seeds Random.</summary>
        public static void Reset(string dataPath, int seed)
        {
            DataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            objects.Clear(); behaviours.Clear(); animators.Clear(); colliders.Clear(); coroutines.Clear();
            pendingDestroy.Clear(); posted.Clear(); Physics.ResetPairs();
            SceneManagement.SceneManager.ResetScenes();
            PlayerPrefs.Reload();
            time = unscaledTime = deltaTime = fixedAccumulator = 0f; timeScale = 1f; Frame = 0;
            QuitRequested = quitPending = false;
            Random.InitState(seed);
            mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        public static void RegisterScene(string name, Action build) => SceneManagement.SceneManager.Register(name, build);

        /// <summary>Runs an action on the main loop at the start of the next frame.</summary>
        public static void Post(Action action) { lock (posted) posted.Add(action); workArrived.Set(); }

        static readonly AutoResetEvent workArrived = new AutoResetEvent(false);

        /// <summary>Runs host work (input, app events) on the main loop, with Unity's error logging.</summary>
        public static void RunOnMain(Action action)
        {
            var task = new Task(action);
            task.RunSynchronously(scheduler);
            if (task.IsFaulted) LogException(task.Exception.InnerException);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>One frame of 1/60 s: posted work, scene loads, Start, FixedUpdate and triggers, Update, coroutines, animators, LateUpdate, destroys.</summary>
        public static void Step()
        {
            RunOnMain(() =>
            {
                DrainPosted();
                SceneManagement.SceneManager.ProcessPending();
                Frame++;
                // Each frame advances game time by exactly 1/60 s times timeScale, unlike Unity,
                // where deltaTime is the measured time since the last frame; at timeScale 0.5 a
                // frame adds 0.00833 s of game time.
                deltaTime = FrameTime * timeScale;
                time += deltaTime;
                unscaledTime += FrameTime;
                CallStarts();
                fixedAccumulator += deltaTime;
                // Unlike Unity, this loop has no Time.maximumDeltaTime cap on catch-up steps, so
                // the number of FixedUpdates per frame grows with timeScale. At timeScale 1, five
                // fixed steps run over every six frames. At timeScale 3, each frame adds 0.05 s,
                // which gives two or three fixed steps.
                while (fixedAccumulator >= FixedTime)
                {
                    fixedAccumulator -= FixedTime;
                    Broadcast("FixedUpdate");
                    Physics.CheckTriggers();
                }
                Broadcast("Update");
                Coroutine.StepAll();
                foreach (var animator in animators.ToArray()) animator.Tick();
                Broadcast("LateUpdate");
                ProcessDestroy();
            });
            if (quitPending && !QuitRequested) SendQuit();
        }

        public static void SendPause(bool paused) => RunOnMain(() => BroadcastAll("OnApplicationPause", paused));
        public static void SendFocus(bool focus) => RunOnMain(() => BroadcastAll("OnApplicationFocus", focus));

        /// <summary>OnApplicationQuit to every live behaviour, prefs saved as Unity does, then the host stops.</summary>
        public static void SendQuit()
        {
            RunOnMain(() => BroadcastAll("OnApplicationQuit"));
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>A prefab: an object outside every scene that gets no messages; Instantiate copies it into the scene.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.ownScene = null;
            return go;
        }

        /// <summary>Every GameObject of the loaded scenes, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !o.destroyed && o.Scene != null).ToArray();

        internal static void DrainPosted()
        {
            for (int guard = 0; guard < 1000; guard++)
            {
                Action[] work;
                lock (posted) { work = posted.ToArray(); posted.Clear(); }
                bool tasks = scheduler.RunPending();
                if (work.Length == 0 && !tasks)
                {
                    // Frames wait for thread-pool work of async methods, so runs repeat; a method that never ends stops the wait after 10 s.
                    if (Volatile.Read(ref context.running) <= 0 || !workArrived.WaitOne(10000)) return;
                    continue;
                }
                foreach (var action in work)
                {
                    try { action(); } catch (Exception e) { LogException(e); }
                }
            }
        }

        static void CallStarts()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.enabledState && !b.started)
                {
                    b.started = true;
                    var start = FindMessage(b.GetType(), "Start", 0);
                    if (start == null) continue;
                    object result = Invoke(b, start);
                    if (result is System.Collections.IEnumerator routine) b.StartCoroutine(routine);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.enabledState || !b.started) continue;
                var method = FindMessage(b.GetType(), message, 0);
                if (method != null) Invoke(b, method);
            }
        }

        static void BroadcastAll(string message, params object[] args)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.enabledState) continue;
                var method = FindMessage(b.GetType(), message, args.Length);
                if (method != null) Invoke(b, method, args);
            }
        }

        /// <summary>Calls a message on one behaviour if it has it (Awake, OnEnable, ...).</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var method = FindMessage(b.GetType(), message, args.Length);
            if (method != null) Invoke(b, method, args);
        }

        internal static bool HasMessage(Type type, string message, int args) => FindMessage(type, message, args) != null;

        static MethodInfo FindMessage(Type type, string message, int args)
        {
            lock (messageCache)
            {
                if (messageCache.TryGetValue((type, message), out var cached)) return cached;
                MethodInfo found = null;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args && !m.IsGenericMethod);
                }
                messageCache[(type, message)] = found;
                return found;
            }
        }

        internal static object Invoke(object target, MethodInfo method, params object[] args)
        {
            try { return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        /// <summary>Prints an exception as Unity's console does: type and message, then where it was thrown.</summary>
        internal static void LogException(Exception e)
        {
            if (e is AggregateException a && a.InnerException != null) e = a.InnerException;
            Log.WriteLine(e.GetType().Name + ": " + e.Message);
            // Unlike Unity's console, which shows the whole stack trace, only the first four stack
            // lines are printed, and lines that mention System frames are dropped.
            foreach (var line in (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains("System.")).Take(4))
                Log.WriteLine("  " + line.Trim());
        }

        internal static void ProcessDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) Object.DestroyNow(o);
            }
        }

        internal static void RemoveRef<T>(List<T> list, T item) where T : class => list.RemoveAll(x => ReferenceEquals(x, item));

        internal static bool IsMainThread => mainThread == null || Thread.CurrentThread == mainThread;

        sealed class MainLoopScheduler : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();
            protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => IsMainThread && TryExecuteTask(task);
            protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }

            internal bool RunPending()
            {
                bool any = false;
                while (true)
                {
                    Task task;
                    lock (queue) { if (queue.Count == 0) return any; task = queue.Dequeue(); }
                    any = true;
                    TryExecuteTask(task);
                    if (task.IsFaulted) LogException(task.Exception.InnerException);
                }
            }
        }

        /// <summary>
        /// Runs await continuations on the main loop, between frames, as Unity's context does. It counts the async void
        /// methods under way, so the loop can wait for work they left on the thread pool (a ContinueWith) before it goes on.
        /// </summary>
        sealed class MainLoopContext : SynchronizationContext
        {
            internal int running;
            public override void OperationStarted() => Interlocked.Increment(ref running);
            public override void OperationCompleted() { Interlocked.Decrement(ref running); workArrived.Set(); }
            public override void Post(SendOrPostCallback d, object state) => Engine.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
