// Stand-in for the Unity engine: Object with Unity's null rule, Instantiate (hierarchy copy), Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        static int lastId;
        internal readonly int instanceId = ++lastId;
        [SerializeField] private string m_Name = "";

        public string name
        {
            get => this is Component c && c.gameObject != null ? c.gameObject.name : m_Name;
            set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else m_Name = value; }
        }

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => instanceId;
        public int GetInstanceID() => instanceId;
        /// <summary>
        /// Only the short type name is used, so a GameObject called Cube prints as "Cube
        /// (GameObject)" where Unity prints "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool IsNull(Object o) => o is null || o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>Copies the original's hierarchy: each component's serialized fields, with references inside the copy pointed at the copies.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Any original that is neither a GameObject nor a Component, such as a
            // ScriptableObject, also throws here, while Unity copies such objects.
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopySerialized(from, (Component)pair.Value, map);
            if (parent != null) clone.transform.SetParent(parent, false);
            else clone.ownScene = SceneManagement.SceneManager.SceneForNewObjects;
            clone.building = false;
            clone.RefreshTree();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { building = true };
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelf;
            map[source] = copy;
            foreach (var component in source.components)
            {
                if (component.destroyed) continue;
                Component target;
                if (component is Transform t)
                {
                    if (t is RectTransform) copy.AddComponent<RectTransform>();
                    target = copy.transform;
                    copy.transform.CopyLocal(t);
                }
                else target = copy.AddComponentInternal(component.GetType(), false);
                map[component] = target;
            }
            foreach (var child in source.transform.children.ToArray())
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopySerialized(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(from.GetType()))
            {
                if (TryCopy(field.GetValue(from), field.FieldType, map, 0, out var value)) field.SetValue(to, value);
            }
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] SerializedFields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var fields)) return fields;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                    }
                }
                return fieldCache[type] = list.ToArray();
            }
        }

        /// <summary>Unity's serialization rules: values, Object references (remapped), lists, arrays and [Serializable] classes.</summary>
        static bool TryCopy(object value, Type declared, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (value == null) return typeof(Object).IsAssignableFrom(declared) || declared == typeof(string);
            if (value is Object o) { result = map.TryGetValue(o, out var mapped) ? mapped : o; return true; }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return true;
            if (depth > 10) return false;
            if (value is Array array)
            {
                var element = type.GetElementType();
                var copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                    if (TryCopy(array.GetValue(i), element, map, depth + 1, out var item)) copy.SetValue(item, i);
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var entry in (IList)value)
                    copy.Add(TryCopy(entry, element, map, depth + 1, out var item) ? item : null);
                result = copy;
                return true;
            }
            if (type.IsValueType)
            {
                // A struct without [Serializable] is still copied by value here, so a custom
                // unmarked struct field carries over to the clone, where Unity's serializer leaves
                // it at its default.
                if (!type.IsDefined(typeof(SerializableAttribute), false)) return true;
                object boxed = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, boxed, map, depth);
                result = boxed;
                return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return false;
            object instance;
            try { instance = Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { instance = RuntimeHelpers.GetUninitializedObject(type); }
            CopyFields(value, instance, map, depth);
            result = instance;
            return true;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var field in SerializedFields(from.GetType()))
                if (TryCopy(field.GetValue(from), field.FieldType, map, depth + 1, out var v)) field.SetValue(to, v);
        }

        /// <summary>Destroyed at the end of the frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed || Engine.pendingDestroy.Exists(o => ReferenceEquals(o, obj))) return;
            Engine.pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) c.DestroyComponent();
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.ownScene = SceneManagement.SceneManager.DontDestroyScene;
        }

        /// <summary>The first loaded object of type T on an active GameObject.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.objects.ToArray())
            {
                if (go.destroyed || go.Scene == null || !go.Scene.loaded || !go.activeInHierarchy) continue;
                if (go is T found) return found;
                foreach (var c in go.components) if (!c.destroyed && c is T t) return t;
            }
            return null;
        }
    }
}
