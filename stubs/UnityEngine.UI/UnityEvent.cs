// Stand-in for UnityEngine.Events (UnityEvent): keeps persistent (target, method) calls and runtime listeners and calls them on Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>A call set up on the object, as the Inspector does: survives Instantiate, which remaps target to the copy.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<UnityAction> runtimeCalls = new List<UnityAction>();

        /// <summary>Removes the listeners added by code; persistent calls stay, as in Unity.</summary>
        public void RemoveAllListeners() => runtimeCalls.Clear();

        /// <summary>Persistent calls first, then runtime listeners, over a snapshot so listeners may change the list.</summary>
        protected void InvokeCalls()
        {
            foreach (var call in m_PersistentCalls.ToArray())
                if (call.target)
                    ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), call.target, call.methodName))();
            foreach (var action in runtimeCalls.ToArray())
                action();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtimeCalls.Add(call);
        public void RemoveListener(UnityAction call) => runtimeCalls.Remove(call);
        public void Invoke() => InvokeCalls();
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>Unity's editor call for wiring an event as the Inspector does (for prefabs the host builds).</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) =>
            unityEvent.m_PersistentCalls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name });
    }
}
