/*
 * Drives the boss's Animator: it plays named states in answer to game events, and turns
 * animation-clip events into static events. On enable it rebinds the Animator and links
 * Boss.OnTakeDamage to the "Hit" state. Under the BombThrow mechanic it also chains OnHitEnd to
 * PlayDropBomb, so the end of a hit animation starts the "Shoot" state. Clip events call the
 * public methods Appear, Shoot, DropBomb, HitEnd and DissapearEnd, which raise static events
 * shared by every instance. OnDisable undoes the subscriptions.
 */
using Drasarex.MB.Core;
using System;
using UnityEngine;

namespace Drasarex.MB.Core
{
    [RequireComponent(typeof(Animator))]
    public class BossAnimationHandler : MonoBehaviour
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public static event Action OnDropBomb = () => { };
        public static event Action OnHitEnd = () => { };
        public static event Action OnShoot = () => { };
        public static event Action OnAppear = () => { };
        public static event Action OnDissapearEnd = () => { };

        private Animator animator;

        private void OnEnable() {
            InitAnimator();
        }

        private void OnDisable() {
            Boss.OnTakeDamage -= PlayHit;
            Boss.OnBossDead -= StopSpawnBombs;
            OnHitEnd -= PlayDropBomb;
        }

        private void InitAnimator() {
            animator = GetComponent<Animator>();
            // Rebind puts the Animator back in its default state each time the object is enabled.
            animator.Rebind();
            // Removing before adding leaves at most one PlayHit subscription from this instance.
            Boss.OnTakeDamage -= PlayHit;
            Boss.OnTakeDamage += PlayHit;

            // The mechanic is read once per enable; Charge adds no subscriptions.
            switch (PlayerDataManager.Instance.BossMechanics) {
                case BossMechanicsEnum.Charge:
                    break;
                case BossMechanicsEnum.BombThrow:
                    Boss.OnBossDead += StopSpawnBombs;
                    // OnHitEnd is static, so a hit ending on any handler calls PlayDropBomb on
                    // every subscribed instance.
                    OnHitEnd += PlayDropBomb;
                    break;
            }
        }
       
        private void PlayAnimation(string name) {
            animator.Play(name);
        }

        //Play Boss behaviour
        private void StopSpawnBombs() {
            // Only this method's own subscription is removed; the OnHitEnd link to PlayDropBomb
            // stays until OnDisable.
            Boss.OnBossDead -= StopSpawnBombs;
        }

        //Animation events
        public void Appear() {
            OnAppear();
        }

        public void Shoot() {
            OnShoot();
        }

        public void DropBomb() {
            OnDropBomb();
        }

        public void HitEnd() {
            OnHitEnd();
        }

        public void DissapearEnd() {
            OnDissapearEnd();
        }

        //Play animation API
        public void PlayDropBomb() {
            animator.Play("Shoot");
        }

        public void PlayAppearMove() {
            PlayAnimation("Appear_Move");
        }

        public void PlayDissapear() {
            PlayAnimation("Dissapear");
        }

        public void PlayDissapearPose() {
            PlayAnimation("Dissapear_pose");
        }

        public void PlayAppearPose() {
            PlayAnimation("Appear_Pose");
        }

        private void PlayHit() {
            PlayAnimation("Hit");
        }

        public void PlayCharge() {
            // This sets a trigger parameter instead of playing a state, so the controller's
            // transitions decide when Charge starts.
            animator.SetTrigger("Charge");
        }

        public void PlayLaugh() {
            PlayAnimation("Laugh");
        }

        public void PlayIdle() {
            PlayAnimation("Idle");
        }
    }
}
