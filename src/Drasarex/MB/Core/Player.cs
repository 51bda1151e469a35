using System;
using Drasarex.MB.Data;
using UnityEngine;

namespace Drasarex.MB.Core
{
    /// <summary>
    /// The player character: it owns the run's SessionData, hops from one side of the lane to the
    /// other across the platform it stands on, and strikes on each tap. A strike over the breakable
    /// middle part breaks the platform and the character falls to the next one.
    /// </summary>
    public class Player : MonoBehaviour
    {
        /// <summary>
        /// Static events start with empty handlers so raising them never needs a null check.
        /// </summary>
        public static event Action OnDestroyPlatform = () => { };
        public static event Action OnBonusPlatformReached = () => { };
        public static event Action<SpecialZoneType> OnBonusTaken = _ => { };
        public static event Action<SpecialZoneType> OnBonusChestHit = _ => { };
        public static event Action OnPlayerReachBossPlatform = () => { };
        public static event Action OnBossHit = () => { };
        public static event Action OnNonLethalHit = () => { };
        public static event Action OnBeginCharge = () => { };
        public static event Action<int> OnZonesReachedChange = _ => { };
        public static event Action OnNewLevelReached = () => { };
        public static event Action<SpecialZoneType> OnZoneExpand = _ => { };
        public static event Action OnZoneNormalize = () => { };
        public static event Action OnExpandComplete = () => { };
        public static event Action<SessionData> OnSessionDataInit = _ => { };
        public static event Action<SessionData> OnSessionDataChanged = _ => { };
        public static event Action<SessionData> OnHealthChange = _ => { };
        public static event Action<DestructablePlatform> OnDestructableHit = _ => { };
        public static event Action OnJump = () => { };
        public static event Action<float, GameObject> OnSafeStart = (a, b) => { };
        public static event Action OnSafeEnd = () => { };
        public static event Action<float, GameObject> OnSlowDown = (a, b) => { };
        public static event Action<float> OnRequestHint = _ => { };
        public static event Action OnHideHint = () => { };
        public static event Action OnPickaxePickedForCharge = () => { };
        public static event Action OnChargedPickaxeHit = () => { };
        public static event Action OnFirstPlatformDestroyed = () => { };
        public static event Action OnFirstPushPlatformDestroyed = () => { };

        [SerializeField] private Animator animator;
        /// <summary>
        /// Layers of the platform parts the character can stand on.
        /// </summary>
        [SerializeField] private LayerMask platformLayers;
        [Header("Movement")]
        [SerializeField] private float maxJumpLength = 8f;
        [SerializeField] private float velocity = 8f;
        [SerializeField] private float gravityMultiplier = 20f;
        [SerializeField] private float speedMultiplier = 1f;
        [SerializeField] private float groundCheckOffset = 0.5f;

        private float verticalSpeed = 0;
        /// <summary>
        /// The platform the character last landed on; strikes reach it until it is passed.
        /// </summary>
        private Platform currentPlatform;

        public SessionData SessionData { get; private set; }
        /// <summary>
        /// The lane is centred on x = 0 and one jump long, so each hop goes from one edge to the
        /// other.
        /// </summary>
        public float LeftBoundary => -maxJumpLength / 2;
        public float RightBoundary => maxJumpLength / 2;
        public float GetMaxJumpLength => maxJumpLength;
        public float GetGravityMultiplier => gravityMultiplier;
        public float GetSpeedMultiplier => speedMultiplier;
        public float GetVelocity => velocity;
        public bool IsJumpingRight { get; private set; } = true;

        private float Gravity => gravityMultiplier * speedMultiplier;
        private LevelData CurrentLevelData => GameManager.Instance.CurrentLevelData;

        /// <summary>
        /// The session is made here, before GameManager.Awake reads its zone.
        /// </summary>
        private void Awake()
        {
            PlayerInitData initData = DB.GameData.PlayerInitData;
            int maxHealth = PlayerDataManager.Instance.IsTutorial ? initData.MaxHealth_Tutorial : initData.MaxHealth;

            SessionData = new SessionData()
            {
                maxHealth = maxHealth,
                currentHealth = maxHealth,
                currentZone = 1,
                startRhythmCount = PlayerDataManager.Instance.GetResourceCount(ResourceType.Rhythm)
            };
        }

        /// <summary>
        /// Subscribed before GameManager so the zone is counted before the next zone's level data
        /// is chosen from it.
        /// </summary>
        private void OnEnable()
        {
            InputReader.OnTapDown += Strike;
            PlayerAnimationHandler.OnPlatformHit += PlatformHit;
            WorldSpawner.OnEndZone += CompleteZone;
            RhythmObject.OnRhythmCollided += CollectRhythm;
            GameManager.OnContinueGame += ContinueGame;
            DeadZone.OnDeadZoneReachTarget += OnDeadZoneReachTarget;
            Boss.OnShootCharged += ChangeHealth;
            Bomb.OnExplode += ChangeHealth;
            UI.SafeZoneSlider.OnPlayerMissedSafeZone += ChangeHealth;
            SROptions.OnHealthChange += SetHealth;
            SROptions.OnCurrentZoneChange += SetCurrentZone;
            AddTutorialListeners();
        }

        private void OnDisable()
        {
            InputReader.OnTapDown -= Strike;
            PlayerAnimationHandler.OnPlatformHit -= PlatformHit;
            WorldSpawner.OnEndZone -= CompleteZone;
            RhythmObject.OnRhythmCollided -= CollectRhythm;
            GameManager.OnContinueGame -= ContinueGame;
            DeadZone.OnDeadZoneReachTarget -= OnDeadZoneReachTarget;
            Boss.OnShootCharged -= ChangeHealth;
            Bomb.OnExplode -= ChangeHealth;
            UI.SafeZoneSlider.OnPlayerMissedSafeZone -= ChangeHealth;
            SROptions.OnHealthChange -= SetHealth;
            SROptions.OnCurrentZoneChange -= SetCurrentZone;
            RemoveTutorialListeners();
        }

        /// <summary>
        /// Raised here, once every Awake has run, for the systems that set themselves up from the
        /// session.
        /// </summary>
        private void Start()
        {
            OnSessionDataInit(SessionData);
        }

        #region Movement
        /// <summary>
        /// Moves across the lane at GetVelocity under gravity, falling at most FallSpeedClamp. It
        /// lands on the first solid platform part below; parts turned into triggers or switched off
        /// let it fall through.
        /// </summary>
        private void Update()
        {
            // A restart destroys GameManager a while before the scene reloads.
            if (GameManager.Instance == null) return;

            Vector3 position = transform.position;
            // It falls straight down through a broken platform.
            if (currentPlatform == null || !currentPlatform.IsPassed)
                position.x = Mathf.Clamp(position.x + (IsJumpingRight ? 1 : -1) * velocity * Time.deltaTime, LeftBoundary, RightBoundary);
            verticalSpeed = Math.Max(verticalSpeed - Gravity * Time.deltaTime, -CurrentLevelData.FallSpeedClamp);
            float fallDistance = -verticalSpeed * Time.deltaTime;

            if (verticalSpeed <= 0 && Physics.Raycast(position + Vector3.up * groundCheckOffset, Vector3.down, out RaycastHit hit, groundCheckOffset + fallDistance, platformLayers, QueryTriggerInteraction.Ignore))
            {
                position.y = hit.point.y;
                transform.position = position;
                currentPlatform = hit.collider.GetComponent<PlatformPart>().Platform;
                Jump();
            }
            else
            {
                position.y -= fallDistance;
                transform.position = position;
            }
        }

        /// <summary>
        /// Jumps to the lane edge ahead, turning round at an edge. The take-off speed brings it back
        /// down just as it gets there, on the arc ResourceSpawnController rebuilds.
        /// </summary>
        private void Jump()
        {
            float edge = IsJumpingRight ? RightBoundary : LeftBoundary;
            if (transform.position.x == edge)
            {
                IsJumpingRight = !IsJumpingRight;
                edge = -edge;
            }

            float jumpLength = Math.Abs(edge - transform.position.x);
            verticalSpeed = Math.Min(Gravity * jumpLength / (2 * velocity), CurrentLevelData.JumpSpeedClamp);
            animator.Play(PlayerAnimationEnum.Jump.ToString());
            OnJump();
        }
        #endregion

        #region Strike
        /// <summary>
        /// Taps count only while the game runs and the character stands on a platform not yet
        /// broken. Over the breakable part the hit animation breaks it (PlatformHit); elsewhere it
        /// is a failed kick.
        /// </summary>
        private void Strike()
        {
            if (GameManager.Instance == null || !GameManager.Instance.IsGameStarted || currentPlatform == null || currentPlatform.IsPassed) return;

            if (WorldSpawner.Instance.CheckIsPlayerAboveDestructable(currentPlatform))
                animator.Play(PlayerAnimationEnum.Hit.ToString());
            else
                animator.Play(PlayerAnimationEnum.Fail_Kick.ToString());
        }

        /// <summary>
        /// Animation event of the hit, through PlayerAnimationHandler.
        /// </summary>
        private void PlatformHit()
        {
            if (currentPlatform.IsPassed) return;

            var destructable = (DestructablePlatform)currentPlatform.GetMiddlePlatformPart;
            OnDestructableHit(destructable);
            destructable.Hit();

            // Destroying the part marks the platform passed; a push platform only takes the hit.
            if (currentPlatform.IsPassed)
            {
                AudioManager.Instance.PlaySound(SoundGroup.Break);
                OnDestroyPlatform();
            }
        }
        #endregion

        #region Session
        /// <summary>
        /// Zones are 1-based; finishing the last zone of a level reaches the next level and starts
        /// again from zone 1.
        /// </summary>
        private void CompleteZone()
        {
            OnZonesReachedChange(SessionData.currentZone);

            if (SessionData.currentZone >= DB.GameData.LevelDifficultyData.ZonesInLevel)
            {
                SessionData.currentZone = 1;
                OnNewLevelReached();
            }
            else
            {
                SessionData.currentZone++;
            }
        }

        private void CollectRhythm(RhythmObject rhythm)
        {
            SessionData.rhythmEarned += rhythm.GainCount;
        }

        /// <summary>
        /// Damage events carry negative values. Health stays between 0 and maxHealth, changes only
        /// while the game runs, and the run ends when none is left.
        /// </summary>
        private void ChangeHealth(int value)
        {
            if (!GameManager.Instance.IsGameStarted) return;

            SessionData.currentHealth = Math.Clamp(SessionData.currentHealth + value, 0, SessionData.maxHealth);
            OnHealthChange(SessionData);

            if (SessionData.currentHealth <= 0)
            {
                GameManager.Instance.GameOver();
            }
        }

        private void SetHealth(int health)
        {
            ChangeHealth(health - SessionData.currentHealth);
        }

        private void SetCurrentZone(int zone)
        {
            SessionData.currentZone = zone;
        }

        private void OnDeadZoneReachTarget()
        {
            AudioManager.Instance.PlaySound(SoundGroup.DeadZoneHit);
            ChangeHealth(-SessionData.currentHealth);
        }

        /// <summary>
        /// A continue refills health once per run; isRetried makes the next loss final.
        /// </summary>
        private void ContinueGame()
        {
            SessionData.currentHealth = SessionData.maxHealth;
            SessionData.isRetried = true;
            OnSessionDataChanged(SessionData);
        }
        #endregion

        #region Tutorial
        /// <summary>
        /// In the tutorial the first platform and the first push platform broken are announced
        /// once each (ScoreUI, TutorialManager).
        /// </summary>
        private void AddTutorialListeners()
        {
            if (!PlayerDataManager.Instance.IsTutorial) return;
            OnDestroyPlatform += FirstPlatformDestroyed;
            DestructablePlatform.OnPushPlatformFullDestroy += FirstPushPlatformDestroyed;
        }

        private void RemoveTutorialListeners()
        {
            OnDestroyPlatform -= FirstPlatformDestroyed;
            DestructablePlatform.OnPushPlatformFullDestroy -= FirstPushPlatformDestroyed;
        }

        private void FirstPlatformDestroyed()
        {
            OnDestroyPlatform -= FirstPlatformDestroyed;
            OnFirstPlatformDestroyed();
        }

        private void FirstPushPlatformDestroyed()
        {
            DestructablePlatform.OnPushPlatformFullDestroy -= FirstPushPlatformDestroyed;
            OnFirstPushPlatformDestroyed();
        }
        #endregion
    }
}
