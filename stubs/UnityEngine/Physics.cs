// Stand-in for the Unity engine: colliders, trigger messages and raycasts (no rigid bodies); box bounds from center, size and the transform.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        internal override void OnAttached() => Engine.colliders.Add(this);

        internal override void DestroyComponent()
        {
            Engine.RemoveRef(Engine.colliders, this);
            base.DestroyComponent();
        }

        internal bool Active => m_Enabled && !destroyed && gameObject.IsLive;
        /// <summary>
        /// Any collider other than BoxCollider is treated as a single point at the transform's
        /// position, both for raycasts and for trigger overlap, whereas Unity uses the collider's
        /// real shape.
        /// </summary>
        internal virtual (Vector3 min, Vector3 max) Bounds => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        /// <summary>The world-space box around the eight transformed corners.</summary>
        internal override (Vector3 min, Vector3 max) Bounds
        {
            get
            {
                var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                for (int i = 0; i < 8; i++)
                {
                    // Each corner goes through TransformPoint and only the min and max are kept,
                    // so a rotated box is tested as the axis-aligned box around its corners; this
                    // can be larger than the oriented box Unity tests.
                    var corner = m_Center + Vector3.Scale(m_Size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    var p = transform.TransformPoint(corner);
                    min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                    max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
                }
                return (min, max);
            }
        }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct LayerMask
    {
        [SerializeField] private int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of a live object, on a layer of the mask, that the ray enters within maxDistance (not one it starts inside).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default;
            direction = direction / direction.magnitude;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            foreach (var c in Engine.colliders)
            {
                if (!c.Active || (layerMask & (1 << c.gameObject.layer)) == 0 || c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                var (min, max) = c.Bounds;
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                float enter = float.MinValue, exit = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    if (d[i] == 0f) { if (o[i] < lo[i] || o[i] > hi[i]) exit = float.MinValue; continue; }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                    exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                }
                if (enter < 0f || enter > exit || enter > maxDistance || hitInfo.collider != null && enter >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { point = origin + direction * enter, distance = enter, collider = c };
            }
            return hitInfo.collider != null;
        }

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void ResetPairs() => touching.Clear();

        static bool Listens(Collider c) => c.gameObject.components.OfType<MonoBehaviour>()
            .Any(b => Engine.HasMessage(b.GetType(), "OnTriggerEnter", 1) || Engine.HasMessage(b.GetType(), "OnTriggerExit", 1));

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        /// <summary>After each FixedUpdate: OnTriggerEnter once for a new overlap where one side is a trigger, OnTriggerExit when they part.</summary>
        internal static void CheckTriggers()
        {
            var active = Engine.colliders.Where(c => c.Active).ToArray();
            var listening = active.Where(Listens).ToArray();
            var bounds = active.ToDictionary(c => c, c => c.Bounds);
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in listening)
            {
                foreach (var b in active)
                {
                    // Any overlapping pair in which one side is a trigger gets messages here, with
                    // no Rigidbody needed, whereas Unity sends trigger events only when at least
                    // one of the two objects has a Rigidbody.
                    if (a == b || a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    var key = Key(a, b);
                    if (now.Contains(key) || !Overlap(bounds[a], bounds[b])) continue;
                    now.Add(key);
                    if (!touching.Contains(key)) { Send(key.Item1, key.Item2, "OnTriggerEnter"); Send(key.Item2, key.Item1, "OnTriggerEnter"); }
                }
            }
            foreach (var pair in touching.ToArray())
            {
                if (now.Contains(pair)) continue;
                touching.Remove(pair);
                if (pair.Item1.Active && pair.Item2.Active) { Send(pair.Item1, pair.Item2, "OnTriggerExit"); Send(pair.Item2, pair.Item1, "OnTriggerExit"); }
            }
            foreach (var pair in now) touching.Add(pair);
        }

        static (Collider, Collider) Key(Collider a, Collider b) =>
            a.instanceId < b.instanceId ? (a, b) : (b, a);

        static void Send(Collider to, Collider other, string message)
        {
            if (to.destroyed || !to.gameObject.IsLive) return;
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (b.enabledState) Engine.Send(b, message, other);
        }
    }
}
