/*
 * Keeps the background particle system's start color in step with InGameColorManager, subscribing
 * only while enabled and using the lower of the two colors it reports.
 */
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class BackgroundParticles : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem backgroundQuadParticlesSystem = null;

        private void OnEnable()
        {
            InGameColorManager.OnColorChanged += UpdateColor;
        }

        private void OnDisable()
        {
            InGameColorManager.OnColorChanged -= UpdateColor;
        }

        private void UpdateColor(Color upper, Color lower) {
            var main = backgroundQuadParticlesSystem.main;
            main.startColor = lower;
        }
    }
}
