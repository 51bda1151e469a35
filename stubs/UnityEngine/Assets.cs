// Stand-in for the Unity engine: assets and visual components; they hold the values the code sets and reads, and draw nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Texture : Object { }
    public sealed class Texture2D : Texture { }
    public class Mesh : Object { }
    public sealed class AudioClip : Object { }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; set; } = new Texture2D();
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material() { }
        /// <summary>
        /// Copies only these three values and not the named ones, unlike Unity's copy constructor,
        /// which copies every property.
        /// </summary>
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public void SetColor(string name, Color value) => properties[name] = value;
        public void SetColor(int nameID, Color value) => properties["#" + nameID] = value;
        public void SetFloat(string name, float value) => properties[name] = value;
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => properties[name + "_ST"] = value;
        public void SetVector(string name, Vector4 value) => properties[name] = value;
        /// <summary>
        /// Named values are kept apart from color and mainTexture, and a value set by property ID
        /// is stored under a different key than one set by name, so this finds only values set by
        /// name; in Unity an ID and its name address the same property.
        /// </summary>
        public Color GetColor(string name) => properties.TryGetValue(name, out var v) ? (Color)v : default;
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>Clips are assets: the host gives the states (length, next state, events) and the triggers.</summary>
        public string defaultState;
        public List<string> layers = new List<string> { "Base Layer" };
        public Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();
        public Dictionary<string, string> triggers = new Dictionary<string, string>();
    }

    /// <summary>One state of a host-given animator table: length in seconds, what follows it, and (time, method) animation events.</summary>
    public class AnimatorState
    {
        public float length = 1f;
        public int layer;
        public bool loop;
        public string next;
        public List<(float time, string method)> events = new List<(float, string)>();
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// Both getters return the one shared field, unlike Unity, where reading material first
        /// makes a copy for this renderer.
        /// </summary>
        public Material material { get => m_Material; set => m_Material = value; }
        public Material sharedMaterial { get => m_Material; set => m_Material = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] private Mesh m_SharedMesh;
        public Mesh sharedMesh { get => m_SharedMesh; set => m_SharedMesh = value; }
    }

    public sealed class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>World units shown over half the screen height (an orthographic view).</summary>
        public float orthographicSize = 10f;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects.ToArray())
                {
                    if (go.destroyed || !go.IsLive || go.tag != "MainCamera") continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        /// <summary>
        /// Treats the camera as orthographic and ignores its rotation, using only the offset from
        /// its position.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            var offset = position - transform.position;
            return new Vector3(Screen.width / 2f + offset.x * pixelsPerUnit, Screen.height / 2f + offset.y * pixelsPerUnit, offset.z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] private float m_ScaleFactor = 1f;
        public float scaleFactor { get => m_ScaleFactor; set => m_ScaleFactor = value; }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private float m_StartLifetime = 1f, m_StartDelay;
        [SerializeField] private Transform m_CustomSimulationSpace;
        bool playing;

        public bool isPlaying => playing;
        public MainModule main => new MainModule(this);
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void Clear() { }
        /// <summary>
        /// Always 0 here, as no particles are simulated, unlike Unity, which gives the count of
        /// live particles.
        /// </summary>
        public int GetParticles(Particle[] particles) => 0;

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.m_StartColor; set => system.m_StartColor = value.color; }
            public float startLifetimeMultiplier { get => system.m_StartLifetime; set => system.m_StartLifetime = value; }
            public float startDelayMultiplier { get => system.m_StartDelay; set => system.m_StartDelay = value; }
            public Transform customSimulationSpace { get => system.m_CustomSimulationSpace; set => system.m_CustomSimulationSpace = value; }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
        }
    }

    [System.Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [System.Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        /// <summary>Linear between the keys, clamped outside them.</summary>
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            }
            return keys.Last().value;
        }
    }
}
