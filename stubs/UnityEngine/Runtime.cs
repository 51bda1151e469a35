// Stand-in for the Unity engine: Time, Debug, Application, Screen, SystemInfo, Input, Handheld, PlayerPrefs and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>Simulated time: the host steps frames of 1/60 s; no wall clock.</summary>
    public class Time
    {
        public static float time => Engine.time;
        public static float deltaTime => Engine.deltaTime;
        public static float unscaledTime => Engine.unscaledTime;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float realtimeSinceStartup => Engine.unscaledTime;
        public static int frameCount => Engine.Frame;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value; }
    }

    public class Debug
    {
        public static void Log(object message) => Engine.Log.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Engine.Log.WriteLine(format, args);
        public static void LogWarning(object message) => Engine.Log.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Engine.Log.WriteLine("[Error] " + message);
        public static void LogException(Exception exception) => Engine.LogException(exception);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public class Application
    {
        public static string streamingAssetsPath => Path.Combine(Engine.DataPath, "StreamingAssets");
        /// <summary>
        /// The value is only stored; frame stepping stays with the host, while in Unity it caps the
        /// frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability => Engine.Reachability;

        /// <summary>The host ends after OnApplicationQuit, at the end of the frame.</summary>
        public static void Quit() => Engine.quitPending = true;
    }

    public sealed class Screen
    {
        public static int width => Engine.ScreenWidth;
        public static int height => Engine.ScreenHeight;
    }

    public sealed class SystemInfo
    {
        /// <summary>Stable for this machine, as a device's id is.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var bytes = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(bytes).ToLowerInvariant();
            }
        }
    }

    public class Input
    {
        public static Vector3 mousePosition => Engine.PointerPosition;
    }

    public class Handheld
    {
        /// <summary>
        /// This only writes a log line, where Unity vibrates the device on a handheld.
        /// </summary>
        public static void Vibrate() => Debug.Log("[Handheld] vibrate");
    }

    /// <summary>Keys and values in one JSON file in the host's data folder; Save writes it.</summary>
    public class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Engine.DataPath, "prefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
                return values;
            }
        }

        internal static void Reload() => values = null;

        public static void SetString(string key, string value) => Values[key] = value;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            if (values == null) return;
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    public abstract class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }
}
