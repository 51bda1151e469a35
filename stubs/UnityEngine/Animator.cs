// Stand-in for the Unity engine: Animator playing host-given state tables; it calls the animation events' methods on its GameObject.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => stateName == name;
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private float m_Speed = 1f;
        readonly Dictionary<int, (string state, float time)> playing = new Dictionary<int, (string, float)>();
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public float speed { get => m_Speed; set => m_Speed = value; }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set { m_Controller = value; Rebind(); }
        }

        internal override void OnAttached() => Engine.animators.Add(this);
        internal override void OnDestroyed() => Engine.RemoveRef(Engine.animators, this);

        /// <summary>On activation Unity starts the state machine again from its default state.</summary>
        internal override void OnEnabledChanged(bool enabled) { if (enabled) Rebind(); }

        public void Rebind()
        {
            playing.Clear();
            integers.Clear();
            if (m_Controller?.defaultState != null) Enter(m_Controller.defaultState, 0f);
        }

        public int GetLayerIndex(string layerName) => m_Controller == null ? -1 : m_Controller.layers.IndexOf(layerName);

        public void Play(string stateName) => Play(stateName, -1, 0f);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            var state = State(stateName);
            if (state == null) { Debug.LogWarning("Animator.Play: State could not be found: " + stateName); return; }
            Enter(stateName, float.IsInfinity(normalizedTime) || normalizedTime < 0 ? 0f : normalizedTime * state.length);
        }

        public void SetTrigger(string name)
        {
            // Here a trigger enters its target state at once and is not kept, unlike Unity, where
            // it sets a parameter that a transition later uses up.
            if (m_Controller != null && m_Controller.triggers.TryGetValue(name, out var target)) Enter(target, 0f);
        }

        /// <summary>
        /// Integers are only stored here and drive no transitions, unlike Unity.
        /// </summary>
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out var v) ? v : 0;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!playing.TryGetValue(layerIndex, out var p)) return new AnimatorStateInfo();
            var state = State(p.state);
            // A looping state's time wraps back at each loop, so normalizedTime starts again from
            // zero, unlike Unity, where its integer part counts the loops done.
            return new AnimatorStateInfo { stateName = p.state, normalizedTime = state.length > 0 ? p.time / state.length : 1f };
        }

        AnimatorState State(string name) => m_Controller != null && m_Controller.states.TryGetValue(name, out var s) ? s : null;

        void Enter(string stateName, float time)
        {
            var state = State(stateName);
            if (state == null) return;
            playing[state.layer] = (stateName, time);
        }

        /// <summary>Advances each layer's state by scaled time; events whose time is passed call their method; at its end a state loops, moves on or holds.</summary>
        internal void Tick()
        {
            if (!enabledState || destroyed) return;
            foreach (var layer in playing.Keys.ToArray())
            {
                if (!playing.TryGetValue(layer, out var p)) continue;
                var state = State(p.state);
                float from = p.time, to = p.time + Time.deltaTime * m_Speed;
                if (to == from) continue;
                playing[layer] = (p.state, to);
                foreach (var e in state.events.Where(e => e.time > from && e.time <= to || from == 0f && e.time == 0f && to > 0f))
                {
                    SendEvent(e.method);
                    if (!playing.TryGetValue(layer, out var now) || now.state != p.state || now.time != to) break;
                }
                if (to < state.length || !playing.TryGetValue(layer, out var after) || after.state != p.state) continue;
                if (state.next != null) Enter(state.next, 0f);
                else if (state.loop) playing[layer] = (p.state, to - state.length);
            }
        }

        void SendEvent(string method)
        {
            foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Send(b, method);
        }
    }
}
