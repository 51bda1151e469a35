using System;
using Drasarex.MB.Data;
using UnityEngine;

namespace Drasarex.MB.Core
{
    /// <summary>
    /// The player character: it owns the run's SessionData, hops from one side of the lane to the
    /// other across the platform it stands on, and strikes on each tap. A strike over the breakable
    /// middle part breaks the platform and the character falls to the next one. Over a push
    /// platform or in a Dodging_Push zone a long tap charges the pickaxe instead; breaking a
    /// platform that carries a chest takes its bonus. On the bonus platform it kicks the chest;
    /// in a boss level it kicks bombs back to the boss.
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
        /// The model's renderer; it wears the selected skin.
        /// </summary>
        [SerializeField] private SkinnedMeshRenderer skinRenderer;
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
        /// <summary>
        /// Layers of the bombs a strike knocks back.
        /// </summary>
        [SerializeField] private LayerMask bombLayers;

        private float verticalSpeed = 0;
        /// <summary>
        /// The platform the character last landed on; strikes reach it until it is passed.
        /// </summary>
        private Platform currentPlatform;
        private bool isOnBonusPlatform;
        /// <summary>
        /// The mechanic of a boss level that has started and waits for the character to land.
        /// </summary>
        private BossMechanicsEnum pendingBoss;
        /// <summary>
        /// The platform a BombThrow boss is fought on: strikes there only knock bombs back.
        /// </summary>
        private Platform bossPlatform;
        /// <summary>
        /// Set once the pickaxe is picked for a charge, until the tap is released.
        /// </summary>
        private bool isCharging;
        private bool missedSafeZone;
        /// <summary>
        /// The push platform under way: its side parts let the character through after the first
        /// push, so it stays over the column until the platform breaks.
        /// </summary>
        private DestructablePlatform pushedPlatform;
        private int leapPlatformsLeft;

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
            SROptions.OnHealthChange += SetHealth;
            SROptions.OnCurrentZoneChange += SetCurrentZone;
            PlayerAnimationHandler.OnChestFallEnd += StartChestHits;
            PlayerAnimationHandler.OnChestHit += CollectChestHit;
            PlayerAnimationHandler.OnChestOpen += CollectChestReward;
            BonusLevelManager.OnBonusTimeEnded += StopChestHits;
            WorldSpawner.OnAfterBonusLevel += EndRunAfterBonusLevel;
            BossLevelManager.OnBossLevelStarted += AwaitBossPlatform;
            Boss.OnExplodeAllBombs += HitBoss;

            InputReader.OnTapUp += ReleaseCharge;
            PlayerAnimationHandler.OnPickaxePicked += PickaxePicked;
            UI.PushTimeFiller.OnSafeZoneTap += PushPlatform;
            UI.SafeZoneSlider.OnPlayerMissedSafeZone += MissSafeZone;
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
            SROptions.OnHealthChange -= SetHealth;
            SROptions.OnCurrentZoneChange -= SetCurrentZone;
            PlayerAnimationHandler.OnChestFallEnd -= StartChestHits;
            PlayerAnimationHandler.OnChestHit -= CollectChestHit;
            PlayerAnimationHandler.OnChestOpen -= CollectChestReward;
            BonusLevelManager.OnBonusTimeEnded -= StopChestHits;
            InputReader.OnTapDown -= HitChest;
            WorldSpawner.OnAfterBonusLevel -= EndRunAfterBonusLevel;
            BossLevelManager.OnBossLevelStarted -= AwaitBossPlatform;
            Boss.OnExplodeAllBombs -= HitBoss;

            InputReader.OnTapUp -= ReleaseCharge;
            PlayerAnimationHandler.OnPickaxePicked -= PickaxePicked;
            UI.PushTimeFiller.OnSafeZoneTap -= PushPlatform;
            UI.SafeZoneSlider.OnPlayerMissedSafeZone -= MissSafeZone;
            WorldSpawner.OnWholeDestructableEnd -= NormalizeZone;
            RemoveTutorialListeners();
        }

        /// <summary>
        /// The model wears the selected skin; the session is raised here, once every Awake has run,
        /// for the systems that set themselves up from it.
        /// </summary>
        private void Start()
        {
            SkinData skin = AssetBundlesManager.Instance.SkinsAsset.GetSkinData(PlayerDataManager.Instance.SelectedSkinID);
            skinRenderer.sharedMesh = skin.skinMesh;
            skinRenderer.material = skin.skinMaterial;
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
            // It falls straight down through a broken platform and holds still while charging or
            // pushing the platform it stands on.
            if ((currentPlatform == null || !currentPlatform.IsPassed) && !isCharging && (pushedPlatform == null || pushedPlatform.Platform != currentPlatform))
                position.x = Mathf.Clamp(position.x + (IsJumpingRight ? 1 : -1) * velocity * Time.deltaTime, LeftBoundary, RightBoundary);
            verticalSpeed = Math.Max(verticalSpeed - Gravity * Time.deltaTime, -CurrentLevelData.FallSpeedClamp);
            float fallDistance = -verticalSpeed * Time.deltaTime;

            if (verticalSpeed <= 0 && Physics.Raycast(position + Vector3.up * groundCheckOffset, Vector3.down, out RaycastHit hit, groundCheckOffset + fallDistance, platformLayers, QueryTriggerInteraction.Ignore))
            {
                position.y = hit.point.y;
                transform.position = position;
                PlatformPart part = hit.collider.GetComponent<PlatformPart>();
                // The bonus platform is the only ground that is no platform part; the character
                // stays on it.
                if (part == null)
                {
                    verticalSpeed = 0;
                    ReachBonusPlatform();
                    return;
                }
                currentPlatform = part.Platform;
                if (pendingBoss != BossMechanicsEnum.NotDefined) ReachBossPlatform();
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
        /// broken. A bomb lying on the platform is kicked back to the boss first; over the
        /// breakable part the hit animation breaks it (PlatformHit), except on a BombThrow boss's
        /// platform; elsewhere it is a failed kick.
        /// </summary>
        private void Strike()
        {
            if (GameManager.Instance == null || !GameManager.Instance.IsGameStarted || currentPlatform == null || currentPlatform.IsPassed) return;
            if (NeedsChargedHit()) { BeginCharge(); return; }

            // Looks along the platform's top across the lane; a bomb's collider sits on its model,
            // a child hidden once it explodes.
            Vector3 laneStart = new Vector3(LeftBoundary, currentPlatform.GetPlatformPositionY + groundCheckOffset, transform.position.z);
            if (Physics.Raycast(laneStart, Vector3.right, out RaycastHit hit, maxJumpLength, bombLayers, QueryTriggerInteraction.Collide))
            {
                animator.Play(PlayerAnimationEnum.Fail_Kick.ToString());
                hit.transform.parent.GetComponent<Bomb>().PushBackToBoss();
            }
            else if (currentPlatform != bossPlatform && WorldSpawner.Instance.CheckIsPlayerAboveDestructable(currentPlatform))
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
                CountLeapPlatform();
                TakeBonus(destructable);
                AudioManager.Instance.PlaySound(SoundGroup.Break);
                OnDestroyPlatform();
            }
        }
        #endregion

        #region Bonus level
        /// <summary>
        /// Landing on the bonus platform stops the game's play (GameManager) and lets the chest
        /// fall; the clip's ChestFall and ChestFallEnd events start the round.
        /// </summary>
        private void ReachBonusPlatform()
        {
            if (isOnBonusPlatform) return;

            isOnBonusPlatform = true;
            OnBonusPlatformReached();
            animator.Play("ChestFall");
        }

        /// <summary>
        /// Once the chest has landed, each tap kicks it until the bonus time ends; the kick's
        /// ChestHit event gives one Rhythm (PlayerDataManager).
        /// </summary>
        private void StartChestHits()
        {
            InputReader.OnTapDown += HitChest;
        }

        private void StopChestHits()
        {
            InputReader.OnTapDown -= HitChest;
        }

        private void HitChest()
        {
            animator.Play("ChestHit");
        }

        private void CollectChestHit()
        {
            SessionData.rhythmEarned++;
        }

        /// <summary>
        /// The opened chest gives the level's reward (PlayerDataManager.GetLevelReward); it counts
        /// in the run's Rhythm.
        /// </summary>
        private void CollectChestReward()
        {
            SessionData.rhythmEarned += DB.GameData.GetDifficultyData(PlayerDataManager.Instance.MaxCompletedLevel).DifficultyReward.Value;
        }

        /// <summary>
        /// The chest round ends the run: after the opened chest has passed the level, the run is
        /// over with health left, and the end screen shows it completed.
        /// </summary>
        private void EndRunAfterBonusLevel()
        {
            GameManager.Instance.GameOver();
        }
        #endregion

        #region Boss level
        private void AwaitBossPlatform(BossMechanicsEnum mechanics)
        {
            pendingBoss = mechanics;
        }

        /// <summary>
        /// The first landing after the boss level starts is on the boss's platform.
        /// </summary>
        private void ReachBossPlatform()
        {
            if (pendingBoss == BossMechanicsEnum.BombThrow) bossPlatform = currentPlatform;
            pendingBoss = BossMechanicsEnum.NotDefined;
            OnPlayerReachBossPlatform();
        }

        /// <summary>
        /// The BombThrow boss's last bombs break its platform, and the falling character strikes
        /// the boss.
        /// </summary>
        private void HitBoss()
        {
            bossPlatform = null;
            OnBossHit();
        }
        #endregion

        #region Charge
        /// <summary>
        /// Over a push platform or a Dodging_Push zone's platform a tap down picks the pickaxe for
        /// a charge instead of striking.
        /// </summary>
        private bool NeedsChargedHit()
        {
            var destructable = (DestructablePlatform)currentPlatform.GetMiddlePlatformPart;
            return (destructable.IsForPush || currentPlatform.PlatformType == PlatformTypeEnum.Dodging) && WorldSpawner.Instance.CheckIsPlayerAboveDestructable(currentPlatform);
        }

        /// <summary>
        /// The charge animation picks the pickaxe (PickaxePicked).
        /// </summary>
        private void BeginCharge()
        {
            animator.Play(PlayerAnimationEnum.PickaxeSwing.ToString());
        }

        /// <summary>
        /// Animation event, through PlayerAnimationHandler: a push platform starts the push meter
        /// (PushTimeFiller); a Dodging_Push platform starts the safe-zone slider and lets the dead
        /// zone move.
        /// </summary>
        private void PickaxePicked()
        {
            if (isCharging || currentPlatform == null) return;

            isCharging = true;
            if (currentPlatform.PlatformType == PlatformTypeEnum.Dodging)
                OnBeginCharge();
            else
                OnPickaxePickedForCharge();
        }

        /// <summary>
        /// Releasing the tap hits with the charged pickaxe. The meters judge the timing: a push in
        /// PushTimeFiller's safe zone pushes the push platform (PushPlatform); a miss of the slider's
        /// safe zone costs health and the platform holds, otherwise the hit breaks it.
        /// </summary>
        private void ReleaseCharge()
        {
            if (!isCharging) return;

            isCharging = false;
            missedSafeZone = false;
            OnChargedPickaxeHit();

            if (!missedSafeZone && !currentPlatform.IsPassed)
                animator.Play((WorldSpawner.Instance.CheckIsPlayerAboveDestructable(currentPlatform) ? PlayerAnimationEnum.Hit : PlayerAnimationEnum.Fail_Kick).ToString());
        }

        private void MissSafeZone(int damage)
        {
            missedSafeZone = true;
            ChangeHealth(damage);
        }

        /// <summary>
        /// Each push lowers the push platform's top; the push that takes the last of it makes it
        /// disappear (BreakPushedPlatform).
        /// </summary>
        private void PushPlatform(float fill)
        {
            pushedPlatform = (DestructablePlatform)currentPlatform.GetMiddlePlatformPart;
            pushedPlatform.OnPushPlatformDissapear -= BreakPushedPlatform;
            pushedPlatform.OnPushPlatformDissapear += BreakPushedPlatform;
            pushedPlatform.Push();
        }

        private void BreakPushedPlatform(DestructablePlatform destructable)
        {
            destructable.OnPushPlatformDissapear -= BreakPushedPlatform;
            pushedPlatform = null;
            destructable.DestroyWithParticles();
            AudioManager.Instance.PlaySound(SoundGroup.Break);
            OnDestroyPlatform();
        }
        #endregion

        #region Bonus
        /// <summary>
        /// Breaking a platform that carries a chest opens it and starts its bonus for the time its
        /// upgrade level gives (BonusTime). The zone expands (its platforms ahead rebuilt, not
        /// counted) for the whole-width destruction and for the leap, whose BonusTime counts
        /// platforms.
        /// </summary>
        private void TakeBonus(DestructablePlatform destructable)
        {
            SpecialZoneType type = destructable.SpecialZoneType;
            if (type == SpecialZoneType.NotDefined || type == SpecialZoneType.PushPlatform) return;

            OnBonusChestHit(type);
            currentPlatform.GetComponentInChildren<BonusObject>().TakeBonus();
            AudioManager.Instance.PlaySound(SoundGroup.PowerUp);
            OnBonusTaken(type);

            int bonusTime = DB.GameData.GetBonusData(type).BonusTime[PlayerDataManager.Instance.GetBonusUpgradeLevel(type)];
            switch (type)
            {
                case SpecialZoneType.MultiplierZone:
                    GameManager.Instance.DoubleScoreGain();
                    GameNotifications.Instance.PlayMultiplyNotification();
                    break;
                case SpecialZoneType.SlowDownZone:
                    WorldSpawner.Instance.SlowDownPlatforms();
                    GameNotifications.Instance.PlaySlowDownNotification();
                    OnSlowDown(bonusTime, gameObject);
                    break;
                case SpecialZoneType.DestructableWholeZone:
                    WorldSpawner.Instance.SpawnWholeDestructable();
                    GameNotifications.Instance.PlayDestructableNotification();
                    ExpandZone(type);
                    break;
                case SpecialZoneType.LeapZone:
                    leapPlatformsLeft = bonusTime;
                    ExpandZone(type);
                    break;
            }
        }

        /// <summary>
        /// The zone normalizes once the spawner has paid back the expanded platforms
        /// (OnWholeDestructableEnd), only once per expansion.
        /// </summary>
        private void ExpandZone(SpecialZoneType type)
        {
            WorldSpawner.OnWholeDestructableEnd -= NormalizeZone;
            WorldSpawner.OnWholeDestructableEnd += NormalizeZone;
            OnZoneExpand(type);
        }

        private void NormalizeZone()
        {
            WorldSpawner.OnWholeDestructableEnd -= NormalizeZone;
            OnZoneNormalize();
        }

        private void CountLeapPlatform()
        {
            if (leapPlatformsLeft > 0 && --leapPlatformsLeft == 0)
                OnExpandComplete();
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
        /// while the game runs, and the run ends when none is left; damage that leaves some is a
        /// non-lethal hit.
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
            else if (value < 0)
            {
                OnNonLethalHit();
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
            TutorialManager.OnTutorialMaskTap += TakeMaskTap;
        }

        private void RemoveTutorialListeners()
        {
            OnDestroyPlatform -= FirstPlatformDestroyed;
            DestructablePlatform.OnPushPlatformFullDestroy -= FirstPushPlatformDestroyed;
            TutorialManager.OnTutorialMaskTap -= TakeMaskTap;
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

        /// <summary>
        /// The tutorial's mask takes the release that ends the first charge; PushTimeFiller
        /// pushes from it, so the charged hit is not made again here.
        /// </summary>
        private void TakeMaskTap()
        {
            isCharging = false;
        }
        #endregion
    }
}
