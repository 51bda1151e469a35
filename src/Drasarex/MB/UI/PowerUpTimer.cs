/*
 * A countdown for a power-up that follows an object; it adds tap-up and slow-down listeners in
 * Init and removes them in OnDisable. Each SetTimer turns the two timer images to match the
 * player's jump direction.
 */
using Drasarex.MB.Core;
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class PowerUpTimer : UITimer
    {
        /// <summary>
        /// Used as a localRotation to turn the timer images around when the player jumps right.
        /// </summary>
        private Quaternion rotationOnJumpRight = new Quaternion(0, 180, 0, 0);

        protected override void OnDisable()
        {
            base.OnDisable();
            InputReader.OnTapUp -= RemoveUpdateListener;
            Player.OnSlowDown -= SetTimer;
        }

        protected override void Init()
        {
            base.Init();
            InputReader.OnTapUp += RemoveUpdateListener;
            Player.OnSlowDown += SetTimer;
        }

        protected override void SetTimer(float timer, GameObject followObject)
        {
            base.SetTimer(timer, followObject);
            Player player = followObject.GetComponent<Player>();

            if (player != null)
            {
                // The two images always get opposite rotations, so exactly one of them is turned
                // for either jump direction.
                if(timerImage != null)
                    timerImage.transform.localRotation = player.IsJumpingRight? rotationOnJumpRight : Quaternion.identity;

                if (reverseTimerImage != null)
                    reverseTimerImage.transform.localRotation = player.IsJumpingRight? Quaternion.identity : rotationOnJumpRight;

            }
        }
    }
}
