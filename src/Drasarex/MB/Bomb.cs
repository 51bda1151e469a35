/*
 * A bomb that is reused between activations. It flies from its launch point to the platform
 * nearest the player, may count down and explode, can be knocked back to the boss by the player,
 * and shrinks away on boss, game-over or retry events. Init starts the flight to the platform. On
 * arrival the flight raises OnReachedPlatform and, for highlighted bombs, starts the countdown,
 * whose end raises OnExplode and OnDestroyedExplosion before Explode. PushBackToBoss cancels the
 * countdown and any flight in progress, flies to the boss, then raises OnHitBoss and explodes. The
 * coroutine handles double as guards, so Explode and push-back start at most once per activation.
 */
using System;
using System.Collections;
using Drasarex.MB.Core;
using UnityEngine;

namespace Drasarex.MB
{
    #region Basic Bomb

    /// <summary>
    /// Charge bomb ability logic.
    /// </summary>
    public class Bomb : MonoBehaviour
    {
        [SerializeField] private TweenScale scalerTween;
        [SerializeField] private float platformHeightOffset = 1f;
        [SerializeField] private GameObject rootHolder;
        [SerializeField] private ParticleSystem explodeParticles;

        [SerializeField] private GameObject arrow3D;
        [SerializeField] private TweenPosition arrowTween;

        private bool highlightBomb = false;
        private float lifetime;
        private float flyTime;
        private float spawnOffsetX;
        private GameObject bossObj;
        private Coroutine moveBackToBossCoroutine = null;
        private Coroutine moveToPlatformCoroutine = null;
        private Coroutine lifetimeCoroutine = null;

        private Coroutine explodeCoroutine = null;

        /// <summary>
        /// Read from game data on every use, and passed negated through OnExplode, so a damage of 2
        /// is sent as -2.
        /// </summary>
        private int ExplodeDamage => Data.DB.GameData.BossData.BossDamage;
        
        #region Default

        /// <summary>
        /// The empty default delegates let the events be raised without a null check. The two
        /// static events are shared by every bomb.
        /// </summary>
        public event Action<Bomb> OnHitByPlayer = delegate { };
        public event Action<Bomb> OnReachedPlatform = delegate { };
        public event Action<Bomb> OnDestroyedExplosion = delegate { };
        public static event Action<int> OnExplode = delegate { };
        public static event Action OnHitBoss = delegate { };

        private void OnEnable()
        {
            Boss.OnExplodeAllBombs += Explode;
            Boss.OnChargeEnded += DisableBomb;
            UI.HeartView.OnGameOver += DisableBomb;
            UI.RetryWindow.OnUserWaitEnd += DisableBomb;

            // The boss-death subscription exists only in Charge mode, but OnDisable removes it in
            // every mode; removing a handler that was never added does nothing.
            if (PlayerDataManager.Instance.BossMechanics == BossMechanicsEnum.Charge)
            {
                Boss.OnBossDead += DisableBomb;
            }
        }

        private void OnDisable()
        {
            UI.RetryWindow.OnUserWaitEnd -= DisableBomb;
            UI.HeartView.OnGameOver -= DisableBomb;
            Boss.OnExplodeAllBombs -= Explode;
            Boss.OnChargeEnded -= DisableBomb;
            Boss.OnBossDead -= DisableBomb;
            Player.OnDestroyPlatform -= ExplodeWhileAbovePlayer;
            // Deactivation stops every coroutine, so the guarding handles are cleared for the
            // pooled bomb's next use.
            explodeCoroutine = null;
            moveBackToBossCoroutine = null;
        }

        /// <summary>
        /// Sets up a bomb that is already placed on a platform. It shows and resets the arrow but
        /// starts no flight or countdown. Its only way to explode is the platform-destroy
        /// subscription, which OnDisable and PushBackToBoss remove.
        /// </summary>
        public void InitOnPlatform(GameObject boss, float flyTime)
        {
            this.flyTime = flyTime;

            rootHolder.SetActive(true);
            bossObj = boss;

            arrow3D.SetActive(true);
            arrowTween.ResetToBeginning();

            transform.localScale = Vector3.one;

            Player.OnDestroyPlatform += ExplodeWhileAbovePlayer;
        }

        /// <summary>
        /// Starts the flight to the platform. The arrow stays hidden until a highlighted bomb
        /// starts its countdown.
        /// </summary>
        public void Init(GameObject boss, float offsetX, float flyTime, float lifetime, bool highlightBomb = true)
        {
            arrow3D.SetActive(false);

            rootHolder.SetActive(true);

            this.highlightBomb = highlightBomb;
            this.lifetime = lifetime;
            this.flyTime = flyTime;
            spawnOffsetX = offsetX;

            bossObj = boss;
            moveToPlatformCoroutine = StartCoroutine(StartMoveToPlatform());
        }

        #endregion

        #region Move

        private IEnumerator StartMoveToPlatform()
        {
            scalerTween.ResetToBeginning();
            scalerTween.PlayForward();

            Vector3 targetPos = WorldSpawner.Instance.GetClosestPlatformToPlayer().transform.position;
            // Only x is replaced by the spawn offset, so bombs spread sideways while keeping the
            // platform's height and depth.
            targetPos.x = spawnOffsetX;

            Vector3 startPos = transform.position;

            float offset = 0;

            // The fraction offset/flyTime rises from 0 toward 1. For example, with flyTime 0.5 and
            // 0.1 s frames it goes 0.2, 0.4 … 1.0. Vector3.Lerp clamps an overshooting last step
            // to the target. A flyTime of 0 or less skips the loop and lands the bomb in place.
            while (flyTime > offset)
            {
                offset += Time.deltaTime;
                transform.position = Vector3.Lerp(startPos, targetPos, offset / flyTime);

                yield return null;
            }

            AudioManager.Instance.PlaySound(SoundGroup.Bomb_Land);

            OnReachedPlatform(this);
            moveToPlatformCoroutine = null;

            if (highlightBomb)
            {
                // Any earlier countdown is stopped so only one runs.
                if (lifetimeCoroutine != null)
                {
                    StopCoroutine(lifetimeCoroutine);
                    lifetimeCoroutine = null;
                }

                lifetimeCoroutine = StartCoroutine(StartLifetimeCountdown());
            }
        }

        private void ExplodeWhileAbovePlayer()
        {
            // Only vertical distance counts. With platformHeightOffset 1, a bomb at y 3.4 and a
            // player at y 3.0 differ by 0.4 and explode.
            if (Math.Abs(transform.position.y - GameManager.Instance.Player.transform.position.y) < platformHeightOffset)
            {
                Explode();
                OnExplode(-ExplodeDamage);
            }
        }

        private IEnumerator StartLifetimeCountdown()
        {
            arrow3D.SetActive(true);
            arrowTween.ResetToBeginning();
            arrowTween.PlayForward();

            // Uses scaled Time.time, so a zero time scale holds the countdown.
            float targetTime = Time.time + lifetime;

            while (targetTime > Time.time)
            {
                yield return null;
            }
            // Cleared before raising events so listeners see no countdown running.
            lifetimeCoroutine = null;
            OnExplode(-ExplodeDamage);
            OnDestroyedExplosion(this);
            Explode();
        }

        public void PushBackToBoss()
        {
            // The null handle means a bomb already flying back ignores further hits.
            if (moveBackToBossCoroutine == null)
            {
                if (lifetimeCoroutine != null)
                {
                    StopCoroutine(lifetimeCoroutine);
                    lifetimeCoroutine = null;
                }

                // Unsubscribes so a bomb on its way back is not blown up by a platform being
                // destroyed.
                Player.OnDestroyPlatform -= ExplodeWhileAbovePlayer;
                OnHitByPlayer(this);
                moveBackToBossCoroutine = StartCoroutine(StartMoveBackToBoss());
            }
        }

        private IEnumerator StartMoveBackToBoss()
        {
            if(moveToPlatformCoroutine != null)
            {
                StopCoroutine(moveToPlatformCoroutine);
                moveToPlatformCoroutine = null;
            }

            arrow3D.SetActive(false);
            
            Vector3 startPos = transform.position;
            Vector3 targetPos = bossObj.transform.position;
            var bossHeadOffset = Vector3.up * 2f;
            float offset = 0;

            while (flyTime > offset)
            {
                offset += Time.deltaTime;
                // The boss position is re-read each frame, so the bomb follows a moving boss and
                // aims 2 units above it.
                transform.position = Vector3.Lerp(startPos, bossObj.transform.position + bossHeadOffset, offset / flyTime);

                yield return null;
            }
            moveBackToBossCoroutine = null;
            OnHitBoss();
            Explode();
        }

        #endregion

        #region Explode

        private void Explode()
        {
            // Guards against double explosion, since the countdown, platform destruction, boss
            // return and OnExplodeAllBombs can all call this.
            if (explodeCoroutine == null)
            {
                AudioManager.Instance.PlaySound(SoundGroup.Bomb_Explode);
                explodeCoroutine = StartCoroutine(StartExplode());
            }
        }

        private IEnumerator StartExplode()
        {
            arrow3D.SetActive(false);

            explodeParticles.Play();
            rootHolder.SetActive(false);

            // Waits one particle start lifetime; a multiplier of 1.5 gives 1.5 seconds before the
            // bomb deactivates.
            yield return WaitFor.GetWaitForSecond(explodeParticles.main.startLifetimeMultiplier);

            explodeCoroutine = null;
            // Deactivation runs OnDisable, which clears the remaining handles and unsubscribes the
            // bomb.
            gameObject.SetActive(false);
            StopAllCoroutines();
        }

        private void DisableBomb()
        {
            StartCoroutine(StartDisableBomb());
        }

        /// <summary>
        /// Plays the scale tween backwards from full size to shrink the bomb, waits out the tween's
        /// duration, then deactivates. Deactivation also ends any flight still running.
        /// </summary>
        private IEnumerator StartDisableBomb()
        {
            arrow3D.SetActive(false);
            scalerTween.ResetToEnding();
            scalerTween.PlayReverse();

            if (lifetimeCoroutine != null)
            {
                StopCoroutine(lifetimeCoroutine);
                lifetimeCoroutine = null;
            }

            yield return WaitFor.GetWaitForSecond(scalerTween.duration);

            gameObject.SetActive(false);
        }

        #endregion
    }

    #endregion
}
