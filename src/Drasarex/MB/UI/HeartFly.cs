/*
 * Flying heart taken from HeartView's pool. Activate hooks Deactivate to the inherited
 * OnDeactivate event, sets the particle simulation space to the object tagged CanvasCamera, shows
 * the object, and clears trail and particles left over from earlier use. Pausing the app
 * deactivates it immediately.
 */
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class HeartFly : ResourceObject
    {
        [SerializeField]
        private ParticleSystem flyParticle;

        [SerializeField]
        private TrailRenderer flyTrail;

        private void OnEnable()
        {
            Core.GameManager.OnAppPaused += OnAppUnfocus;
        }

        private void OnDisable()
        {
            Core.GameManager.OnGameOver -= OnGameOver;
            Core.GameManager.OnAppPaused -= OnAppUnfocus;
        }

        private void OnGameOver()
        {
            OnDeactivate += Deactivate;
            Core.GameManager.OnGameOver += OnGameOver;
        }
        
        public void Activate()
        {
            OnDeactivate += Deactivate;
            var mainModule = flyParticle.main;
            mainModule.customSimulationSpace = GameObject.FindGameObjectWithTag("CanvasCamera").transform;
            ActivateObject(true);
            flyTrail.Clear();
            flyParticle.Clear();
        }

        private void Deactivate()
        {
            OnDeactivate -= Deactivate;
            ActivateObject(false);
        }

        private void OnAppUnfocus()
        {
            // Deactivate removes the handler again, which has no effect once it is already gone.
            OnDeactivate -= Deactivate;
            Deactivate();
        }
    }
}
