/*
 * Shows a background particle effect and hides it again when the inherited OnDeactivate event
 * fires.
 */
using UnityEngine;

namespace Drasarex.MB.UI
{
    /// <summary>
    /// Main class for rhythm in BG
    /// </summary>
    public class RhythmFly : ResourceObject
    {
        /// <summary>
        /// Main particle
        /// </summary>
        [SerializeField] private ParticleSystem flyParticle = default;

        private void OnEnable()
        {
            OnDeactivate += Deactivate;
        }

        private void OnDisable()
        {
            OnDeactivate -= Deactivate;
        }

        /// <summary>
        /// Activate
        /// </summary>
        public void Activate()
        {
            ParticleSystem.MainModule main = flyParticle.main;
            // The tagged object is looked up on every activation and becomes the custom simulation
            // space, so particles move relative to that transform.
            main.customSimulationSpace = GameObject.FindGameObjectWithTag("CanvasCamera").transform;
            ActivateObject(true);
            // Clearing drops particles left from an earlier run.
            flyParticle.Clear();
        }

        /// <summary>
        /// Deactivate
        /// </summary>
        private void Deactivate()
        {
            ActivateObject(false);
        }
    }
}
