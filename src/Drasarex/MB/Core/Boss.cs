/*
 * Runs the boss fight in one of two modes, chosen by PlayerDataManager.BossMechanics when the
 * player reaches the boss platform. In Charge mode, StartCharge repeatedly fills a timer. Each
 * bomb hit restarts the charge through InterruptCharge. A finished charge ends in a shot that
 * ShootCharged reports as damage, and extra bombs are spread over newly spawned platforms. In
 * BombThrow mode, the boss flies to targetPosition and drops bombs in a loop: each bomb's
 * explosion triggers the next drop animation. Health set by Init falls on each Bomb.OnHitBoss, and
 * at zero, DeathBehaviour runs after the hit animation to play the mode's finale.
 */
using System;
using System.Collections;
using DG.Tweening;
using Drasarex.MB.Data;
using Drasarex.MB.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Drasarex.MB.Core
{
    public class Boss : MonoBehaviour
    {

        /// <summary>
        /// The events are static, so any listener can subscribe without a Boss reference. Each
        /// starts with an empty delegate, so raising it with no subscribers never throws a null
        /// reference.
        /// </summary>
        public static event Action OnBossDead = delegate { };
        public static event Action OnChargeStarted = delegate { };
        public static event Action OnChargeInterrupted = delegate { };
        public static event Action OnChargeEnded = delegate { };
        /// <summary>
        /// The argument is the shot's damage as a negative number, as passed by ShootCharged.
        /// </summary>
        public static event Action<int> OnShootCharged = delegate(int a) { };
        public static event Action OnTakeDamage = delegate { };
        public static event Action OnExplodeAllBombs = delegate { };
        public static event Action<Bomb> OnBombSpawned = delegate(Bomb a) { };
        public static event Action OnBossInited = delegate { };


        [SerializeField] private Transform bombSpawnPos;
        [SerializeField] private Pooler bombPooler;
        [SerializeField] private TweenRotation rotationTween;
        [SerializeField] private BossAnimationHandler bossAnimationHandler;
        [SerializeField] private ParticleSystem finalHitParticles;
        [SerializeField] private ParticleSystem appearParticles;
        [SerializeField] private ParticleSystem finalShoot;
        [SerializeField] private ParticleSystem chargeParticles;


        [SerializeField]
        private int tutorialBossHealth = 2;

        [SerializeField] private int tutorialBombLifetime = 4;

        [Header("Charge mechanics")] [SerializeField] private GameObject chargeTimerHolder;
        [SerializeField] private UnityEngine.UI.Image chargeTimerFiller;
        [SerializeField] private TweenAlphaUI tweenAlpha;
        /// <summary>
        /// currentBombsCounter counts platforms spawned since the last platform bomb. currentHealth
        /// drops by one on each bomb hit.
        /// </summary>
        private int currentBombsCounter, currentHealth;


        [Header("ThrowBombs mechanics")] [SerializeField]
        private float moveToCenterTime = 2;

        [SerializeField] private float dissapearTime = 3f;
        [SerializeField] private float bombFlyTime = 1;
        [SerializeField] private float maxBombTargetOffsetX = 3f;
        public float BombFlyTime => bombFlyTime;
        /// <summary>
        /// These hold the settings for the next DropBomb call. Init sets the first target to x = 0,
        /// and DropBomb picks a random target after each drop.
        /// </summary>
        private float nextBombFlyTime, nextBombTargetX;
        private bool highlightBomb = true;
        private Vector3 targetPosition;


        /// <summary>
        /// In the tutorial, health and bomb lifetime come from the serialized fields. Otherwise
        /// they are read from the boss game data each time they are used.
        /// </summary>
        private int MaxHealth => PlayerDataManager.Instance.IsTutorial ? tutorialBossHealth : DB.GameData.BossData.BossHP;
        public float BombLifetime => PlayerDataManager.Instance.IsTutorial ? tutorialBombLifetime : DB.GameData.BossData.BombExplodeTime;
        private float DelayBeforeCharge => DB.GameData.BossData.BossDelayTime;
        private float ChargeTime => DB.GameData.BossData.BossChargeTime;
        private int BombSpawnFrequency => DB.GameData.BossData.BombSpawnFrequency;
        private int ChargedShootDamage => DB.GameData.BossData.BossDamage;

        private void OnEnable()
        {
            AddListeners();
        }

        private void OnDisable()
        {
            RemoveListeners();
            chargeTimerHolder.SetActive(false);
        }

        private void AddListeners()
        {
            Player.OnPlayerReachBossPlatform += OnPlayerReachBossPlatform;
            BossAnimationHandler.OnDropBomb += DropBomb;
            BossAnimationHandler.OnAppear += PlayAppearEffect;
            HeartView.OnGameOver += OnGameOver;
            RetryWindow.OnUserWaitEnd += RemoveListeners;
            RetryWindow.OnTapToSkip += OnGameOver;
            OnChargeStarted += ChargeStarted;
            Bomb.OnHitBoss += TakeDamage;
        }

        /// <summary>
        /// This also detaches handlers that are only added later in the fight, such as OnBossHit,
        /// OnHitEnd, OnShoot, OnContinueGame and WorldSpawner.OnSpawned, so one call clears
        /// everything. Removing a handler that was never added does nothing. The method is itself
        /// subscribed to RetryWindow.OnUserWaitEnd and removes itself there.
        /// </summary>
        private void RemoveListeners()
        {
            HeartView.OnGameOver -= OnGameOver;
            RetryWindow.OnUserWaitEnd -= RemoveListeners;
            RetryWindow.OnTapToSkip -= OnGameOver;
            Player.OnPlayerReachBossPlatform -= OnPlayerReachBossPlatform;
            Player.OnBossHit -= OnPlayerHitBoss;
            BossAnimationHandler.OnDropBomb -= DropBomb;
            BossAnimationHandler.OnAppear -= PlayAppearEffect;
            Bomb.OnHitBoss -= TakeDamage;
            BossAnimationHandler.OnHitEnd -= DeathBehaviour;
            OnChargeStarted -= ChargeStarted;
            OnTakeDamage -= InterruptCharge;

            BossAnimationHandler.OnShoot -= ShootUncharged;
            BossAnimationHandler.OnShoot -= ShootCharged;
            RetryWindow.OnContinueGame -= ReInit;
            GameManager.OnGameOver -= OnGameOver;
            WorldSpawner.OnSpawned -= SpawnBombOnPlatform;
        }

        /// <summary>
        /// Resets the bomb counter and health but leaves targetPosition alone. The overload below
        /// also resets the bomb-throw state and sets the point that StartMoveToPoint flies to.
        /// </summary>
        public void Init()
        {
            currentBombsCounter = 0;
            currentHealth = MaxHealth;
            chargeTimerHolder.SetActive(false);
            OnBossInited();
        }

        public void Init(Vector3 targetPosition)
        {
            nextBombFlyTime = bombFlyTime;
            highlightBomb = true;
            currentHealth = MaxHealth;
            this.targetPosition = targetPosition;
            nextBombTargetX = 0;
            chargeTimerHolder.SetActive(false);
            OnBossInited();
        }

        /// <summary>
        /// Runs when the game continues after a retry. It resubscribes everything, adds
        /// InterruptCharge back with remove-then-add so there is a single copy, and restarts the
        /// charge from its initial delay.
        /// </summary>
        private void ReInit()
        {
            RemoveListeners();
            AddListeners();
            OnBossInited();
            OnTakeDamage -= InterruptCharge;
            OnTakeDamage += InterruptCharge;

            if (chargeCoroutine != null)
                StopCoroutine(chargeCoroutine);

            chargeCoroutine = StartCoroutine(StartCharge());
        }

        private void OnPlayerReachBossPlatform()
        {
            // This runs only once per fight. OnPlayerHitBoss and ShootUncharged subscribe it again
            // at the end.
            Player.OnPlayerReachBossPlatform -= OnPlayerReachBossPlatform;

            switch (PlayerDataManager.Instance.BossMechanics)
            {
                case BossMechanicsEnum.Charge:
                    AppearFromBottomScreen();
                    OnTakeDamage += InterruptCharge;
                    RetryWindow.OnContinueGame += ReInit;
                    break;
                case BossMechanicsEnum.BombThrow:
                    Player.OnBossHit += OnPlayerHitBoss;
                    StartCoroutine(StartMoveToPoint());
                    break;
            }
        }

        /// <summary>
        /// Stops any running charge first, so two StartCharge loops never drive the same timer.
        /// </summary>
        private void AppearFromBottomScreen()
        {
            if (chargeCoroutine != null)
            {
                StopCoroutine(chargeCoroutine);
                chargeCoroutine = null;
            }

            chargeCoroutine = StartCoroutine(StartCharge());
        }

        /// <summary>
        /// This is set whenever StartCharge starts. It is not cleared when the coroutine finishes
        /// on its own, so a non-null value doesn't mean a charge is still running.
        /// </summary>
        Coroutine chargeCoroutine;

        /// <summary>
        /// Waits DelayBeforeCharge seconds, then fills the timer and grows the particles from 0 to
        /// 1 over ChargeTime seconds. For example, with ChargeTime 2, after 1 second both are at
        /// 0.5. The shot itself comes later, when the animation raises OnShoot. If ChargeTime is 0,
        /// the loop is skipped.
        /// </summary>
        private IEnumerator StartCharge()
        {
            yield return WaitFor.GetWaitForSecond(DelayBeforeCharge);
            // Remove before add, so a restarted charge keeps exactly one ShootCharged handler on
            // the static event.
            BossAnimationHandler.OnShoot -= ShootCharged;
            BossAnimationHandler.OnShoot += ShootCharged;
            OnChargeStarted();
            InitChargeTimer();
            bossAnimationHandler.PlayCharge();
            
            chargeParticles.Play();
            float offset = 0;
            while (offset < ChargeTime)
            {
                chargeParticles.transform.localScale = Vector3.one * Mathf.Lerp(0, 1, offset / ChargeTime);
                offset += Time.deltaTime;
                // The fill uses the already advanced offset, and the last step can pass
                // ChargeTime, so Clamp01 keeps it at 1 at most.
                chargeTimerFiller.fillAmount = Mathf.Clamp01(Mathf.Lerp(0, 1, offset / ChargeTime));
                yield return null;
            }

            tweenAlpha.PlayReverse();
            bossAnimationHandler.PlayLaugh();
            OnChargeEnded();
        }

        private void InitChargeTimer()
        {
            chargeTimerFiller.fillAmount = 0;
            chargeTimerHolder.SetActive(true);
            tweenAlpha.ResetToBeginning();
            tweenAlpha.PlayForward();
        }

        private void StopBombSpawn(Bomb bomb)
        {
            bomb.OnHitByPlayer -= StopBombSpawn;
            WorldSpawner.OnSpawned -= SpawnBombOnPlatform;
        }

        private void PlayAppearEffect()
        {
            appearParticles.Play();
        }

        /// <summary>
        /// Runs on every OnTakeDamage. Detaching ShootCharged stops a shot animation already under
        /// way from dealing damage. OnChargeInterrupted fires whenever a handle is held, even one
        /// from a charge that had already finished. A new charge always starts from the delay.
        /// </summary>
        private void InterruptCharge()
        {
            BossAnimationHandler.OnShoot -= ShootCharged;

            if (chargeCoroutine != null)
            {
                StopCoroutine(chargeCoroutine);
                chargeCoroutine = null;
                tweenAlpha.PlayReverse();
                chargeParticles.Stop();
                OnChargeInterrupted();
            }

            chargeCoroutine = StartCoroutine(StartCharge());
        }

        #region Shoot mechanics

        /// <summary>
        /// Turns the boss 90 degrees around y and flies it from its current position to
        /// targetPosition. For example, with moveToCenterTime 2, after 0.5 seconds it is a quarter
        /// of the way. Vector3.Lerp clamps its factor, so an overshooting last frame lands exactly
        /// on the target. The first drop animation starts one second after arrival.
        /// </summary>
        private IEnumerator StartMoveToPoint()
        {
            Quaternion appearRotation = Quaternion.Euler(new Vector3(0, 90f, 0));
            transform.rotation = appearRotation;
            bossAnimationHandler.PlayAppearPose();
            Vector3 startPosition = transform.position;
            float offset = 0;

            while (moveToCenterTime > offset)
            {
                offset += Time.deltaTime;
                transform.position = Vector3.Lerp(startPosition, targetPosition, offset / moveToCenterTime);

                yield return null;
            }

            AudioManager.Instance.PlaySound(SoundGroup.Boss_Appear);
            transform.rotation = Quaternion.identity;
            bossAnimationHandler.PlayAppearMove();

            yield return WaitFor.GetWaitForSecond(1.0f);

            bossAnimationHandler.PlayDropBomb();
        }

        /// <summary>
        /// Called by the drop animation. Each bomb's explosion triggers the next drop animation
        /// through PlayDropBomb, which keeps the bomb-throw loop going until DeathBehaviour changes
        /// the pattern.
        /// </summary>
        private void DropBomb()
        {
            GameObject bomb = bombPooler.GetObjectFromPool();
            bomb.transform.position = bombSpawnPos.position;
            Bomb bombScript = bomb.GetComponent<Bomb>();

            if (bombScript != null)
            {
                AudioManager.Instance.PlaySound(SoundGroup.Boss_Shoot);
                bomb.SetActive(true);
                bombScript.Init(gameObject, nextBombTargetX, nextBombFlyTime, BombLifetime, highlightBomb);
                OnBombSpawned(bombScript);

                bombScript.OnDestroyedExplosion -= PlayDropBomb;
                bombScript.OnDestroyedExplosion += PlayDropBomb;
            }

            // Picked after the drop, so it applies to the next bomb. With maxBombTargetOffsetX 3,
            // the next target x falls in [-3, 3].
            nextBombTargetX = Random.Range(-maxBombTargetOffsetX, maxBombTargetOffsetX);
        }

        private void TakeDamage()
        {
            AudioManager.Instance.PlaySound(SoundGroup.Boss_Hurt);
            currentHealth--;
            // This is raised before the health check. In Charge mode, InterruptCharge therefore
            // restarts the charge even on the killing hit, and DeathBehaviour stops it later.
            OnTakeDamage();

            if (currentHealth == 0)
            {
                print("Boss is dead!");
                OnBossDead();
                // DeathBehaviour waits for the hit animation to finish. Only the hit that takes the
                // last health point subscribes it, so a further hit before the event cannot run
                // the death twice; DeathBehaviour unsubscribes itself.
                BossAnimationHandler.OnHitEnd += DeathBehaviour;
            }
        }

        /// <summary>
        /// A one-shot handler per bomb, so a pooled bomb that comes back can't trigger extra drops.
        /// </summary>
        private void PlayDropBomb(Bomb bomb)
        {
            bomb.OnDestroyedExplosion -= PlayDropBomb;
            bossAnimationHandler.PlayDropBomb();
        }

        /// <summary>
        /// Stops bomb hits from counting. In Charge mode, it swaps the charge loop for one
        /// ShootUncharged on the next OnShoot, stops the charge and hides the timer. In BombThrow
        /// mode, it starts the final double drop.
        /// </summary>
        private void DeathBehaviour()
        {
            BossAnimationHandler.OnHitEnd -= DeathBehaviour;
            Bomb.OnHitBoss -= TakeDamage;

            switch (PlayerDataManager.Instance.BossMechanics)
            {
                case BossMechanicsEnum.Charge:
                    OnTakeDamage -= InterruptCharge;
                    BossAnimationHandler.OnShoot += ShootUncharged;

                    if (chargeCoroutine != null)
                    {
                        StopCoroutine(chargeCoroutine);
                        chargeCoroutine = null;
                        chargeTimerHolder.SetActive(false);
                    }

                    bossAnimationHandler.PlayDissapear();
                    break;
                case BossMechanicsEnum.BombThrow:
                    StartCoroutine(StartDoubleBombsDrop());
                    break;
            }
        }

        /// <summary>
        /// Drops two unhighlighted bombs at the player's left and right boundaries, 0.6 seconds
        /// apart. Each flies in half the usual time, for example 0.5 seconds when bombFlyTime is 1.
        /// One second after the second drop, OnExplodeAllBombs is raised.
        /// </summary>
        private IEnumerator StartDoubleBombsDrop()
        {
            highlightBomb = false;
            nextBombFlyTime = bombFlyTime / 2;
            nextBombTargetX = GameManager.Instance.Player.LeftBoundary;
            bossAnimationHandler.PlayDropBomb();
            yield return WaitFor.GetWaitForSecond(0.6f);
            nextBombTargetX = GameManager.Instance.Player.RightBoundary;
            bossAnimationHandler.PlayDropBomb();
            yield return WaitFor.GetWaitForSecond(1.0f);
            OnExplodeAllBombs();
        }

        /// <summary>
        /// The last hit in BombThrow mode. It subscribes the platform handler again, without
        /// duplicating it, for a later boss platform. The boss then flies to a point 20 units left
        /// of and 30 units below its position over dissapearTime seconds and is destroyed.
        /// </summary>
        private void OnPlayerHitBoss()
        {
            finalHitParticles.Play();
            Player.OnPlayerReachBossPlatform -= OnPlayerReachBossPlatform;
            Player.OnPlayerReachBossPlatform += OnPlayerReachBossPlatform;
            Player.OnBossHit -= OnPlayerHitBoss;

            Vector3 leftSidePos = transform.position + Vector3.left * 20f - Vector3.up * 30f;
            targetPosition = leftSidePos;
            rotationTween.PlayForward();
            bossAnimationHandler.PlayDissapear();
            StartCoroutine(StartDissapear(dissapearTime));
        }

        #endregion

        #region Charge mechanics

        /// <summary>
        /// The last shot in Charge mode. It runs once because it unsubscribes itself, destroys
        /// every platform that GetPlatformsUnderPlayer returns, then sinks the boss 6 units over
        /// 0.5 seconds and destroys it.
        /// </summary>
        private void ShootUncharged()
        {
            BossAnimationHandler.OnShoot -= ShootUncharged;
            Player.OnPlayerReachBossPlatform -= OnPlayerReachBossPlatform;
            Player.OnPlayerReachBossPlatform += OnPlayerReachBossPlatform;
            finalShoot.Play();
            targetPosition = transform.position - Vector3.up * 6f;
            StartCoroutine(StartDissapear(.5f));
            Platform[] platformsBelow = WorldSpawner.Instance.GetPlatformsUnderPlayer(false);

            for (int i = 0; i < platformsBelow.Length; i++)
            {
                platformsBelow[i].DestroyEntirePlatform(true);
            }

            bossAnimationHandler.PlayDissapearPose();
        }

        /// <summary>
        /// Runs at each charged shot. With BossDamage 2, OnShootCharged receives -2. The handler
        /// stays on OnShoot because the new StartCharge removes it and adds it again.
        /// </summary>
        private void ShootCharged()
        {
            finalShoot.Play();
            chargeParticles.Stop(); 
            chargeCoroutine = StartCoroutine(StartCharge());
            bossAnimationHandler.PlayIdle();
            OnShootCharged(-ChargedShootDamage);
        }

        /// <summary>
        /// Moves linearly to targetPosition over the given seconds, then destroys the boss. Unity
        /// calls OnDisable on destroy, so RemoveListeners runs.
        /// </summary>
        private IEnumerator StartDissapear(float time)
        {
            AudioManager.Instance.PlaySound(SoundGroup.Boss_Defeat);
            Vector3 startPosition = transform.position;
            float offset = 0;

            while (time > offset)
            {
                offset += Time.deltaTime;
                transform.position = Vector3.Lerp(startPosition, targetPosition, offset / time);

                yield return null;
            }

            Destroy(gameObject);
        }

        #region Bomb spawn mechanics

        /// <summary>
        /// Subscribed to this class's own static OnChargeStarted. Each charge cycle resubscribes
        /// platform bomb spawning, which StopBombSpawn may have turned off, and restarts the count.
        /// </summary>
        private void ChargeStarted()
        {
            WorldSpawner.OnSpawned -= SpawnBombOnPlatform;
            WorldSpawner.OnSpawned += SpawnBombOnPlatform;
            currentBombsCounter = 0;
        }

        #endregion

        #endregion

        /// <summary>
        /// Detaches everything and stops every coroutine, including charge, flight and disappear.
        /// It then parents the boss to the player so it moves along with the player.
        /// </summary>
        private void OnGameOver()
        {
            RemoveListeners();
            transform.SetParent(GameManager.Instance.Player.transform);
            StopAllCoroutines();
            chargeTimerHolder.SetActive(false);
        }

        /// <summary>
        /// With BombSpawnFrequency 3, the counter runs 1, 2, 3, a bomb spawns on the third platform
        /// and the counter returns to 0. The bomb lands on the left or right of the platform's
        /// middle section, between that section's edge plus the bomb's x-scale and
        /// ±maxBombTargetOffsetX.
        /// </summary>
        private void SpawnBombOnPlatform(Platform platform, int currentSpawnedPlatforms)
        {
            currentBombsCounter++;

            if (currentBombsCounter >= BombSpawnFrequency)
            {
                currentBombsCounter = 0;
                GameObject bomb = bombPooler.GetObjectFromPool();
                Bomb bombScript = bomb.GetComponent<Bomb>();

                if (bombScript != null)
                {
                    bombScript.InitOnPlatform(gameObject, bombFlyTime);
                    // Hitting any platform bomb stops platform bomb spawning until the next
                    // ChargeStarted subscribes again. Removed before adding so a pooled bomb that
                    // exploded without a hit holds only one handler.
                    bombScript.OnHitByPlayer -= StopBombSpawn;
                    bombScript.OnHitByPlayer += StopBombSpawn;
                }

                Vector3 bombSpawnPosition = platform.transform.position;
                Vector3 middlePlatformPos = platform.GetMiddlePlatformPosition;
                float middlePlatformHalfWidth = platform.MiddlePlatformWidth / 2;
                float bombWidth = bomb.transform.localScale.x;
                // Random.Range on ints excludes the upper bound, so this returns 1 or 2 and gives
                // an even chance of each side.
                bool onLeftSide = Random.Range(1, 3) == 1;

                // The side is flipped when its range would be empty. For example, with max 3,
                // middle x -2, half width 1 and bomb width 0.5, the left edge is -3.5, which is
                // below -3, so the bomb goes right into [-0.5, 3].
                onLeftSide = (onLeftSide && middlePlatformPos.x - middlePlatformHalfWidth - bombWidth < -maxBombTargetOffsetX) ||
                             (!onLeftSide && maxBombTargetOffsetX - (middlePlatformPos.x + middlePlatformHalfWidth + bombWidth) < 0f)
                    ? !onLeftSide
                    : onLeftSide;

                float minPositionX = onLeftSide ? -maxBombTargetOffsetX : middlePlatformPos.x + middlePlatformHalfWidth + bombWidth;
                float maxPositionX = onLeftSide ? middlePlatformPos.x - middlePlatformHalfWidth - bombWidth : maxBombTargetOffsetX;
                bombSpawnPosition.x = Random.Range(minPositionX, maxPositionX);
                bomb.transform.position = bombSpawnPosition;
                bomb.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Pairs a boss mode with an animator controller. Being serializable, it can be edited in
    /// inspector lists.
    /// </summary>
    [Serializable]
    public class BossAnimatorTypeItem
    {
        public BossMechanicsEnum bossMechanics;
        public RuntimeAnimatorController animator;
    }
}
