// Stand-in for the Unity engine: coroutines and the yield instructions the code uses, stepped once a frame after Update.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float waitTime;
        float waitUntil = -1f;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f) waitUntil = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < waitUntil) return true;
                waitUntil = -1f;
                return false;
            }
        }
    }

    /// <summary>A load or request that finishes over later frames.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        protected internal void Finish() { progress = 1f; isDone = true; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waitingOn;
        int yieldFrame;
        float resumeAt;
        internal bool finished;

        Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        /// <summary>Runs the routine at once up to its first yield, as StartCoroutine does.</summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal void Stop()
        {
            finished = true;
            Engine.coroutines.Remove(this);
            if (waitingOn is Coroutine child && child.owner == owner && child.nested) child.Stop();
        }

        bool nested;

        void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Engine.LogException(e); more = false; }
            if (!more || finished) { if (!finished) Stop(); return; }
            var current = routine.Current;
            if (current is IEnumerator inner && !(current is CustomYieldInstruction))
            {
                var child = Start(owner, inner);
                child.nested = true;
                current = child;
            }
            waitingOn = current;
            yieldFrame = Engine.Frame;
            if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        }

        bool Ready()
        {
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= resumeAt - 1e-5f;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case Coroutine other: return other.finished;
                case AsyncOperation op: return op.isDone;
                default: return Engine.Frame > yieldFrame;
            }
        }

        internal static void StepAll()
        {
            foreach (var c in Engine.coroutines.ToArray())
            {
                if (c.finished) continue;
                if (c.owner.destroyed || !c.owner.gameObject.IsLive) { c.Stop(); continue; }
                if (c.Ready()) c.Advance();
            }
        }
    }
}
