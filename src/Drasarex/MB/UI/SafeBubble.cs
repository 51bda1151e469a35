/*
 * A UITimer that listens to the player's safe-state events: the safe start triggers SetTimer, and
 * the safe end stops the update listener and plays a particle puff.
 */
using Drasarex.MB.Core;
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class SafeBubble : UITimer
    {
        [SerializeField]
        private ParticleSystem particle;

        private Quaternion rotationOnJumpRight = new Quaternion(0, 180, 0, 0);

        /// <summary>
        /// Unsubscribes from the same two Player events that Init subscribes to.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();

            Player.OnSafeStart -= SetTimer;
            Player.OnSafeEnd -= BubblePuff;
        }

        protected override void Init()
        {
            base.Init();

            Player.OnSafeStart += SetTimer;
            Player.OnSafeEnd += BubblePuff;
        }

        private void BubblePuff()
        {
            RemoveUpdateListener();
            particle.Play();
        }
    }
}
