// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour with Unity's activation and message rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData ownScene;
        internal bool activeSelfValue = true;
        internal bool building;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            ownScene = SceneManager.SceneForNewObjects;
            this.components.Add(new Transform { gameObjectRef = this });
            Engine.objects.Add(this);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>The scene of the root; null for a prefab.</summary>
        internal SceneData Scene => transform.Root.gameObject.ownScene;
        internal bool IsBuilding => transform.Root.gameObject.building || (Scene != null && Scene.building);
        internal bool IsLive => !destroyed && activeInHierarchy && Scene != null && Scene.loaded && !IsBuilding;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            RefreshTree();
        }

        /// <summary>Sends Awake/OnEnable/OnDisable to the components whose live state changed, parents first.</summary>
        internal void RefreshTree()
        {
            foreach (var c in components.ToArray()) if (c is Behaviour b && !b.destroyed) b.Refresh();
            foreach (var child in transform.children.ToArray()) child.gameObject.RefreshTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) => AddComponentInternal(type, true);

        internal Component AddComponentInternal(Type type, bool required)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform existing) return existing;
                var rect = new RectTransform { gameObjectRef = this };
                rect.TakeOver(transform);
                components[0] = rect;
                return rect;
            }
            if (required)
            {
                foreach (RequireComponent attribute in type.GetCustomAttributes(typeof(RequireComponent), true))
                    if (GetComponents().All(c => !attribute.m_Type0.IsInstanceOfType(c))) AddComponent(attribute.m_Type0);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObjectRef = this;
            components.Add(component);
            component.OnAttached();
            if (component is Behaviour b) b.Refresh();
            return component;
        }

        IEnumerable<Component> GetComponents() => components.Where(c => !c.destroyed);

        public T GetComponent<T>()
        {
            foreach (var c in components) if (!c.destroyed && c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type) => GetComponents().FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, c => { if (c is T t) list.Add(t); });
            return list.ToArray();
        }

        internal static void Collect(GameObject go, bool includeInactive, Action<Component> add)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) return;
            foreach (var c in go.components) if (!c.destroyed) add(c);
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, add);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => !o.destroyed && o.tag == tag && o.Scene != null && o.Scene.loaded && o.activeInHierarchy);

        internal void DestroyTree()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (var c in components.ToArray()) c.DestroyComponent();
            transform.SetParentRaw(null);
            Engine.RemoveRef(Engine.objects, this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public Component[] GetComponentsInChildren(Type t, bool includeInactive)
        {
            var list = new List<Component>();
            GameObject.Collect(gameObject, includeInactive, c => { if (t.IsInstanceOfType(c)) list.Add(c); });
            return list.ToArray();
        }

        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal virtual void OnAttached() { }

        internal virtual void DestroyComponent()
        {
            if (gameObjectRef != null) Engine.RemoveRef(gameObjectRef.components, this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        internal bool enabledState;

        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; Refresh(); }
        }

        public bool isActiveAndEnabled => enabledState;

        internal void Refresh()
        {
            var go = gameObject;
            if (go == null || destroyed) return;
            bool live = go.IsLive;
            if (live) OnLive();
            if (destroyed) return;
            bool shouldEnable = live && m_Enabled;
            if (shouldEnable && !enabledState) { enabledState = true; OnEnabledChanged(true); }
            else if (!shouldEnable && enabledState) { enabledState = false; OnEnabledChanged(false); }
            if (!live && go.Scene != null && !go.IsBuilding) OnNotLive();
        }

        internal virtual void OnLive() { }
        internal virtual void OnNotLive() { }
        internal virtual void OnEnabledChanged(bool enabled) { }

        internal override void DestroyComponent()
        {
            if (destroyed) return;
            if (enabledState) { enabledState = false; OnEnabledChanged(false); }
            OnDestroyed();
            base.DestroyComponent();
        }

        internal virtual void OnDestroyed() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override void OnAttached() => Engine.behaviours.Add(this);

        internal override void OnLive()
        {
            if (awoken) return;
            awoken = true;
            Engine.Send(this, "Awake");
        }

        internal override void OnNotLive() => StopAllCoroutines();

        internal override void OnEnabledChanged(bool enabled) => Engine.Send(this, enabled ? "OnEnable" : "OnDisable");

        internal override void OnDestroyed()
        {
            StopAllCoroutines();
            if (awoken) Engine.Send(this, "OnDestroy");
            Engine.RemoveRef(Engine.behaviours, this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines.ToArray()) if (c.owner == this) c.Stop();
        }

        public static void print(object message) => Debug.Log(message);
    }
}
