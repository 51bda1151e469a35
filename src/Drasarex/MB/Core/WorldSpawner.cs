/*
 * Keeps a falling column of pooled platforms under the player. Each platform the player destroys
 * triggers Spawn, which advances the counters, runs the OnPreSpawn and OnAfterPreSpawn handlers,
 * checks whether a bonus or boss level comes next, and places one platform at NextPlatformPosition
 * before moving that point further down. Width and speed move linearly across a zone's
 * PlatformCount and are scaled by per-zone difficulty multipliers. Expansion, push-bonus, bonus
 * and boss phases change behaviour mostly by detaching and reattaching handlers on the class's own
 * static events, chiefly IncreaseCurrentDestroyedPlatforms and ChangePoolerType. platformsQueue
 * holds spawned platforms oldest first, and the position queries read it.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.PlayerLoop;

namespace Drasarex.MB.Core
{
    public class WorldSpawner : MonoBehaviour
    {
        /// <summary>
        /// Awake destroys the GameObject of any earlier instance before assigning this one, so the
        /// newest spawner is the one reachable here.
        /// </summary>
        public static WorldSpawner Instance { get; private set; }

        /// <summary>
        /// Start sets this to 2. FullPushPlatformBreak passes it as the number of platforms to
        /// rebuild, and the push-bonus handlers compare it with ExistingPlatformStartCount.
        /// </summary>
        public int PlatformsForPushBonus { get; private set; } = 0;
        /// <summary>
        /// Height given to scene and rebuilt platforms, and added to the gap when Start computes
        /// the first spawn point.
        /// </summary>
        [SerializeField] private int basePlatformHeight = 1;
        [SerializeField] private float wholeDestructableWidth = 20f;
        /// <summary>
        /// Vertical gap between platforms outside Dodging_Push zones. GetPlatformsUnderPlayer also
        /// uses it minus 1 as the depth below the player at which it starts counting platforms when
        /// skipping the nearest one.
        /// </summary>
        [SerializeField] private float platformHeightDistance = 6f;
        /// <summary>
        /// Added along Vector3.up, so the default -40 drops the BombThrow boss platform 40 units
        /// below the current spawn point.
        /// </summary>
        [SerializeField] private float bossPlatformSpawnOffsetY = -40f;
        /// <summary>
        /// Fraction of a platform's half width that counts as its center in
        /// CheckIsPlayerAboveDestructableCenter.
        /// </summary>
        [SerializeField] private float platformCenterOffset = 0.1f;
        /// <summary>
        /// While true, InitObject rolls no special zone for new platforms. CurrentZoneExpander sets
        /// it, and DecreaseExpandedPlatformCount keeps it set until a bonus or boss level is
        /// pending.
        /// </summary>
        private bool isExpandingZone = false;
        /// <summary>
        /// Both multipliers stay 0 until InitZoneMultipliers or a level data change computes them.
        /// While the speed multiplier is 0, currentPlatformSpeed yields 0.
        /// </summary>
        private float zonePlatformSpeedMultiplier = 0;
        private float zonePlatformWidthMultiplier = 0;     

        private LevelData currentLevelData
        {
            get
            {
                return GameManager.Instance.CurrentLevelData;
            }
        }
        /// <summary>
        /// Reading this property has a side effect: CheckDifficulty may swap difficultyData before
        /// the value is returned. The base speed comes from the level data chosen by
        /// CheckLevelData, so it can already be the next zone's.
        /// </summary>
        private float currentPlatformSpeed
        {
            get
            {
                var levelData = CheckLevelData();

                CheckDifficulty();

                return ChangeValueSlightly(levelData.StartPlatformSpeed_X, levelData.EndPlatformSpeed_X, levelData) * zonePlatformSpeedMultiplier;
            }
        }   
        /// <summary>
        /// Unlike speed, the zone width multiplier is not applied here; InitObject applies it per
        /// platform.
        /// </summary>
        private float currentPlatformWidth
        {
            get
            {
                var levelData = CheckLevelData();               

                return ChangeValueSlightly(levelData.StartPlatformWidth, levelData.EndPlatformWidth, levelData);
            }
        }
        /// <summary>
        /// Passed to every platform's Init and ChangeSpeed. 1 means normal speed, and
        /// StartSlowDownPlatforms sets it to the bonus value for its duration.
        /// </summary>
        private float slowDownMultiplier = 1; 

        /// <summary>
        /// Zone progress is computed throughout as CurrentDestroyedPlatformCount +
        /// ExistingPlatformStartCount - expandedPlatformsCount. Expansion sets this to
        /// ExistingPlatformStartCount, so the scene's starting platforms stop counting. Each later
        /// spawn decrements it, so progress grows by one per spawn while destruction counting is
        /// detached.
        /// </summary>
        private int expandedPlatformsCount = 0;
        public int ExistingPlatformStartCount { get; private set; }

        private int _currentDestroyPlatformCount = 0;
        /// <summary>
        /// Zone-local count. Every assignment raises OnDestroyPlatform with the new value, and
        /// reaching PlatformCount exactly raises OnEndZone; higher counts raise nothing more.
        /// OnChangeLevelData resets the backing field directly, so the reset fires neither event.
        /// </summary>
        private int CurrentDestroyedPlatformCount
        {
            get
            {
                return _currentDestroyPlatformCount;
            }
            set
            {
                _currentDestroyPlatformCount = value;
                OnDestroyPlatform.Invoke(_currentDestroyPlatformCount);

                if (_currentDestroyPlatformCount == currentLevelData.PlatformCount)
                {
                    OnEndZone.Invoke();
                }
                else if(_currentDestroyPlatformCount > currentLevelData.PlatformCount)
                {
                    print("_currentDestroyPlatformCount is greater");
                }
            }
        }

        public static event Action<int> OnDestroyPlatform = delegate { };
        public static event Action<int> OnAllDestroyedPlatformChange = delegate { };
        private int _allDestroyedPlatformCount;
        /// <summary>
        /// Total across zones. Level changes do not reset it; only Start does, and that also raises
        /// OnAllDestroyedPlatformChange with 0.
        /// </summary>
        public int AllDestroyedPlatformCount
        {
            get
            {
                return _allDestroyedPlatformCount;
            }
            set
            {
                _allDestroyedPlatformCount = value;
                OnAllDestroyedPlatformChange.Invoke(_allDestroyedPlatformCount);
            }
        }

        /// <summary>
        /// Loaded for MaxCompletedLevel on each enable. CheckDifficulty may replace it with the
        /// next level's data during the final zone.
        /// </summary>
        private DifficultyData difficultyData; 

        /// <summary>
        /// Platforms already placed in the scene. InitExistingPlatform enqueues them and sets
        /// ExistingPlatformStartCount from their number. The list is cleared at the first zone end,
        /// while the objects stay in platformsQueue.
        /// </summary>
        [SerializeField] private List<Platform> existingPlatforms = new List<Platform>();         
        /// <summary>
        /// Spawned platforms in spawn order, so the front is the oldest and highest. InitObject
        /// deactivates and drops the front once the queue outgrows the pool's max size.
        /// </summary>
        private Queue<GameObject> platformsQueue = new Queue<GameObject>();

        [SerializeField] private Transform platformsOrigin;        
        [SerializeField] private Pooler platformPooler;
        [SerializeField] private Pooler destroyedPlatformPooler;
        [SerializeField] private Pooler damagedPlatformPooler;        
        [SerializeField] private Pooler inversePlatformPooler;
        [SerializeField] private Pooler dodgingPlatformPooler;
        public Pooler pushPlatformsLevelPooler;
        [SerializeField] private SpecialZoneController specialZoneController;        

        private Transform playerTransform;

        /// <summary>
        /// A null value makes SpawnPlatforms place nothing, which is how pending bonus levels and
        /// the BombThrow boss stop regular spawning.
        /// </summary>
        private Pooler _platformToSpawm;
        public Pooler PlatformToSpawn
        {
            get
            {
                return _platformToSpawm;
            }
            private set
            {
                _platformToSpawm = value;
            }
        }

        /// <summary>
        /// While true, new platforms take wholeDestructableWidth, are not placed at a random X, get
        /// no special zone and skip the zone width multiplier.
        /// </summary>
        private bool isWholeDestructable = false;        
        /// <summary>
        /// When true, Spawn skips the bonus and boss checks and CheckPlatformSpawnOffset returns 1.
        /// </summary>
        private bool blockNextZoneCheck = false;
        /// <summary>
        /// Set when CheckContinuePlatformsSpawn has already placed platforms ahead. The next
        /// non-boss Spawn then clears it instead of spawning.
        /// </summary>
        private bool blockNextSpawn = false;
        public bool IsNextBonusLevel { get; private set; } = false;
        public bool IsNextBossLevel { get; private set; } = false;

        /// <summary>
        /// InitObject places each platform here and then moves this point down, so it holds the
        /// spot for the next platform.
        /// </summary>
        public Vector3 NextPlatformPosition { get; private set; }

        public static event Action OnBonusLevelPreStart = delegate { };
        public static event Action OnAfterBonusLevel = delegate { };
        public static event Action OnBossLevelPreStart = delegate { };

        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(Instance.gameObject);
            }

            Instance = this;
        }

        /// <summary>
        /// difficultyData is loaded before the listeners are attached, since the multiplier
        /// handlers they trigger read it.
        /// </summary>
        private void OnEnable()
        {
            difficultyData = DB.GameData.GetDifficultyData(PlayerDataManager.Instance.MaxCompletedLevel);            

            AddListeners();
        }

        private void Start()
        {
            IsNextBonusLevel = false;
            IsNextBossLevel = false;
            PlatformsForPushBonus = 2;
            platformsInPushBonusSpawned = 0;
            playerTransform = GameManager.Instance.Player.transform;
            PlatformToSpawn = platformPooler;
            // With the default basePlatformHeight of 1 and platformHeightDistance of 6, the first
            // spawn point lies 7 units below platformsOrigin.
            NextPlatformPosition = new Vector3(platformsOrigin.position.x, platformsOrigin.position.y - (basePlatformHeight + platformHeightDistance), platformsOrigin.position.z);
            AllDestroyedPlatformCount = 0;
            PlatformToSpawn = platformPooler;
        }

        private void OnDisable()
        {
            RemoveListeners();
        }

        /// <summary>
        /// The handlers hooked until an expansion, a push bonus or a whole-destructable run ends
        /// are kept over a disable, so that it still ends once enabled again, and released here.
        /// </summary>
        private void OnDestroy()
        {
            OnPreSpawn -= DecreaseExpandedPlatformCount;
            OnSpawned -= PushBonusSpawnEnded;
            Player.OnDestroyPlatform -= CheckPushBonusPlatformsEnded;
            Player.OnDestructableHit -= CheckIsWholeDestructable;
        }

        /// <summary>
        /// Only the long-lived handlers are attached here. Phase handlers such as
        /// DecreaseExpandedPlatformCount, CheckPushBonusSpawnEnded and PushBonusSpawnEnded are
        /// attached by the phase that needs them.
        /// </summary>
        private void AddListeners()
        {
            Player.OnDestroyPlatform += Spawn;
            Player.OnZoneExpand += CurrentZoneExpander;
            Player.OnZoneNormalize += CurrentZoneNormalizer;
            Player.OnSessionDataInit += InitExistingPlatform;
            Player.OnSessionDataInit += InitZoneMultipliers;
            // ClearExistingPlatformList detaches itself when it runs, so it fires at most once per
            // enable.
            OnEndZone += ClearExistingPlatformList;

            OnAfterPreSpawn += ChangePoolerType;
            OnPreSpawn += IncreaseCurrentDestroyedPlatforms;
            DestructablePlatform.OnPushPlatformFullDestroy += FullPushPlatformBreak;

            GameManager.OnChangeLevelData += OnChangeLevelData;

            GameManager.OnChangeLevelData += UpdateZonePlatformSpeedMultiplier;
            GameManager.OnChangeLevelData += UpdateZonePlatformWidthMultiplier;            

            BonusLevelManager.OnBonusLevelStarted += OnBonusLevelPreStarted;
            BonusLevelManager.OnSpawnAfterBonusLevel += ResumeSpawnAfterBonusLevel;

            BossLevelManager.OnBossLevelStarted += OnBossLevelPreStarted;
            BossLevelManager.OnBossLevelEnded += ResumeSpawnAfterBossLevel;
        }

        /// <summary>
        /// Besides undoing AddListeners, this drops the expansion and push-bonus hooks that may
        /// still be attached on disable.
        /// </summary>
        private void RemoveListeners()
        {
            Player.OnDestroyPlatform -= Spawn;
            Player.OnZoneExpand -= CurrentZoneExpander;
            Player.OnZoneNormalize -= CurrentZoneNormalizer;            
            Player.OnSessionDataInit -= InitExistingPlatform;
            Player.OnSessionDataInit -= InitZoneMultipliers;
            Player.OnExpandComplete -= AddExpandPrespawnListener; 
            OnEndZone -= ClearExistingPlatformList;

            OnPreSpawn -= IncreaseCurrentDestroyedPlatforms;
            OnAfterPreSpawn -= ChangePoolerType;
            OnPreSpawn -= CheckPushBonusSpawnEnded;
            DestructablePlatform.OnPushPlatformFullDestroy -= FullPushPlatformBreak;

            GameManager.OnChangeLevelData -= OnChangeLevelData;

            GameManager.OnChangeLevelData -= UpdateZonePlatformSpeedMultiplier;
            GameManager.OnChangeLevelData -= UpdateZonePlatformWidthMultiplier;

            BonusLevelManager.OnBonusLevelStarted -= OnBonusLevelPreStarted;            
            BonusLevelManager.OnSpawnAfterBonusLevel -= ResumeSpawnAfterBonusLevel;

            BossLevelManager.OnBossLevelStarted -= OnBossLevelPreStarted;
            BossLevelManager.OnBossLevelEnded -= ResumeSpawnAfterBossLevel;
        }

        /// <summary>
        /// Writes the backing field so the reset raises neither OnDestroyPlatform nor OnEndZone.
        /// </summary>
        private void OnChangeLevelData()
        {
            _currentDestroyPlatformCount = 0;
        }

        /// <summary>
        /// Detaches itself, so the scene platforms are set up only on the first session data init
        /// of this enable.
        /// </summary>
        private void InitExistingPlatform(SessionData data)
        {
            Player.OnSessionDataInit -= InitExistingPlatform;

            ExistingPlatformStartCount = 0;
            LevelData levelData = GameManager.Instance.CurrentLevelData;

            for (int i = 0; i < existingPlatforms.Count; i++)
            {
                ExistingPlatformStartCount++;
                // ExistingPlatformStartCount is raised before each Init, so the width and speed
                // getters see progress i + 1 for platform i. For example, with start width 4, end
                // width 2 and PlatformCount 20, the first platform gets 4 - 2 * 1 / 20 = 3.9.
                existingPlatforms[i].Init(currentPlatformWidth, basePlatformHeight, currentPlatformSpeed, slowDownMultiplier, SpecialZoneType.NotDefined, 1, true, false);
                platformsQueue.Enqueue(existingPlatforms[i].gameObject);
            }
        }

        private void InitZoneMultipliers(SessionData data)
        {
            UpdateZonePlatformSpeedMultiplier();
            UpdateZonePlatformWidthMultiplier();          
        }

        /// <summary>
        /// Steps linearly from the start multiplier to the end multiplier over ZonesInLevel zones.
        /// With start 1, end 1.5, five zones and currentZone 2, it gives 1 + 0.1 * 2 = 1.2, and it
        /// reaches the end value when currentZone equals ZonesInLevel.
        /// </summary>
        private void UpdateZonePlatformSpeedMultiplier()
        {
            var platformEndSpeedMuliplierDifference = (difficultyData.PlatformEndSpeedMultiplier - difficultyData.PlatformStartSpeedMultiplier) / (DB.GameData.LevelDifficultyData.ZonesInLevel);

            zonePlatformSpeedMultiplier = difficultyData.PlatformStartSpeedMultiplier + platformEndSpeedMuliplierDifference * GameManager.Instance.Player.SessionData.currentZone;
        }

        /// <summary>
        /// Same stepping as the speed multiplier, applied to the start and end size multipliers.
        /// </summary>
        private void UpdateZonePlatformWidthMultiplier()
        {
            var platformEndWidthMuliplierDifference = (difficultyData.PlatformEndSizeMultiplier - difficultyData.PlatformStartSizeMultiplier) / DB.GameData.LevelDifficultyData.ZonesInLevel;

            zonePlatformWidthMultiplier = difficultyData.PlatformStartSizeMultiplier + platformEndWidthMuliplierDifference * GameManager.Instance.Player.SessionData.currentZone;
        }

        /// <summary>
        /// Returns the current level data while zone progress is at most PlatformCount, and the
        /// next zone's data after that. With PlatformCount 20, progress 20 still reads the current
        /// zone and 21 reads the next.
        /// </summary>
        private LevelData CheckLevelData()
        {
            var levelData = ((CurrentDestroyedPlatformCount + ExistingPlatformStartCount - expandedPlatformsCount) <= currentLevelData.PlatformCount) ? currentLevelData : DB.GameData.GetLevelData(GameManager.Instance.NextZoneIndex);

            return levelData;
        }

        /// <summary>
        /// Only the gap below a zone's last platform, where progress equals PlatformCount exactly,
        /// uses the next zone's InitialSpawnOffsetMultiplier. Every other gap, and any gap while
        /// zone checks are blocked, uses 1.
        /// </summary>
        private int CheckPlatformSpawnOffset()
        {
            if (blockNextZoneCheck)
            {                
                return 1;
            }

            return ((CurrentDestroyedPlatformCount + ExistingPlatformStartCount - expandedPlatformsCount) == currentLevelData.PlatformCount) ? DB.GameData.GetLevelData(GameManager.Instance.NextZoneIndex).InitialSpawnOffsetMultiplier: 1;
        }

        /// <summary>
        /// Acts only in the final zone of a level. There, progress beyond PlatformCount switches to
        /// the difficulty of MaxCompletedLevel + 1; this progress is counted without subtracting
        /// expandedPlatformsCount. Each call in that zone also logs.
        /// </summary>
        private void CheckDifficulty()
        {
            if (GameManager.Instance.Player.SessionData.currentZone == DB.GameData.LevelDifficultyData.ZonesInLevel)
            {
                difficultyData = ((CurrentDestroyedPlatformCount + ExistingPlatformStartCount) <= currentLevelData.PlatformCount) ? DB.GameData.GetDifficultyData(PlayerDataManager.Instance.MaxCompletedLevel) : DB.GameData.GetDifficultyData(PlayerDataManager.Instance.MaxCompletedLevel + 1);

                Debug.LogFormat("Changed difficulty to {0}", difficultyData.Difficulty);
            }
        }

        /// <summary>
        /// A bonus level is pending when the coming zone is a bonus zone and CheckLevelData already
        /// returns that zone's data, or when forced. PlatformToSpawn becomes null so SpawnPlatforms
        /// stops placing platforms, and ChangePoolerType is detached so it cannot replace that
        /// null. Nothing here checks IsNextBonusLevel, so each call that meets the condition raises
        /// OnBonusLevelPreStart again.
        /// </summary>
        private bool CheckIsNextBonusLevel(bool force = false)
        {
            var levelData = CheckLevelData();
            var futureZone = GameManager.Instance.Player.SessionData.currentZone + 1;

            if ((PlayerDataManager.Instance.CheckBonusZone(futureZone) && levelData.Zone != currentLevelData.Zone) || force)
            {
                IsNextBonusLevel = true;
                PlatformToSpawn = null;
                OnBonusLevelPreStart.Invoke();

                OnAfterPreSpawn -= ChangePoolerType;
            }

            return IsNextBonusLevel;
        }

        /// <summary>
        /// Same zone condition as the bonus check, but guarded by IsNextBossLevel, so the event
        /// fires once until the flag is cleared. The pooler comes from DefinePoolerForBoss.
        /// </summary>
        private bool CheckIsNextBossLevel()
        {
            var levelData = CheckLevelData();
            var futureZone = GameManager.Instance.Player.SessionData.currentZone + 1;           

            if (PlayerDataManager.Instance.CheckBossZone(futureZone) && levelData.Zone != currentLevelData.Zone && !IsNextBossLevel)
            {
                IsNextBossLevel = true;
                PlatformToSpawn = DefinePoolerForBoss();
                OnBossLevelPreStart.Invoke();
                OnAfterPreSpawn -= ChangePoolerType;
            }

            return IsNextBossLevel;
        }

        /// <summary>
        /// One-shot until ResumeSpawnAfterBonusLevel attaches it again. Destructions during the
        /// bonus level then stop counting toward the zone.
        /// </summary>
        private void OnBonusLevelPreStarted()
        {
            BonusLevelManager.OnBonusLevelStarted -= OnBonusLevelPreStarted;

            OnPreSpawn -= IncreaseCurrentDestroyedPlatforms;
        }

        /// <summary>
        /// Charge stops zone counting, while Spawn keeps placing boss platforms. BombThrow instead
        /// places one wide, static, non-random inverse platform after a drop of
        /// bossPlatformSpawnOffsetY.
        /// </summary>
        private void OnBossLevelPreStarted(BossMechanicsEnum bossMechanics)
        {
            BossLevelManager.OnBossLevelStarted -= OnBossLevelPreStarted;

            switch (bossMechanics)
            {
                case BossMechanicsEnum.Charge:
                    OnPreSpawn -= IncreaseCurrentDestroyedPlatforms;
                    break;
                case BossMechanicsEnum.BombThrow:
                    NextPlatformPosition += Vector3.up * bossPlatformSpawnOffsetY;

                    InitObject(NextPlatformPosition, platformsQueue, inversePlatformPooler, wholeDestructableWidth, 1, 0, false);
                    break;
            }
        }

        /// <summary>
        /// Counting is reattached only for Charge, since BombThrow never detached it.
        /// ChangePoolerType is attached again, but the forced bonus check then detaches it and
        /// clears PlatformToSpawn. So every boss end raises OnBonusLevelPreStart, and regular
        /// pooler choice waits for ResumeSpawnAfterBonusLevel.
        /// </summary>
        private void ResumeSpawnAfterBossLevel()
        {
            IsNextBossLevel = false;

            switch (PlayerDataManager.Instance.BossMechanics)
            {               
                case BossMechanicsEnum.Charge:                    
                    OnPreSpawn += IncreaseCurrentDestroyedPlatforms;
                    break;
                case BossMechanicsEnum.BombThrow:
                    break;
                default:
                    break;
            }

            BossLevelManager.OnBossLevelStarted += OnBossLevelPreStarted;
            OnAfterPreSpawn += ChangePoolerType;
            CheckIsNextBonusLevel(true);
            // Invoked directly rather than through the count setter, so every OnEndZone subscriber
            // runs even though the zone count did not reach PlatformCount here.
            OnEndZone();
        }

        /// <summary>
        /// Undoes OnBonusLevelPreStarted and the bonus check's detaching of ChangePoolerType. It
        /// then raises OnEndZone and OnAfterBonusLevel, in that order.
        /// </summary>
        private void ResumeSpawnAfterBonusLevel(Vector3 bonusPlatformPos)
        {
            IsNextBonusLevel = false;
            OnPreSpawn += IncreaseCurrentDestroyedPlatforms;
            BonusLevelManager.OnBonusLevelStarted += OnBonusLevelPreStarted;
            OnAfterPreSpawn += ChangePoolerType;
            OnEndZone();
            OnAfterBonusLevel();
        }

        public static event Action OnEndZone = delegate { };
        public static event Action OnPreSpawn = delegate { };
        public static event Action OnAfterPreSpawn = delegate { };
        public static event Action<Platform, int> OnSpawned = delegate { };        
        /// <summary>
        /// Handler for each platform destruction. The order matters: counters and phase handlers in
        /// OnPreSpawn run first, then the pooler choice in OnAfterPreSpawn, then the bonus and boss
        /// checks, which can override the pooler, and only then the spawn.
        /// </summary>
        private void Spawn()
        {
            AllDestroyedPlatformCount++;

            OnPreSpawn();
            OnAfterPreSpawn();           

            if (!blockNextZoneCheck)
            {
                IsNextBonusLevel = CheckIsNextBonusLevel();
                IsNextBossLevel = CheckIsNextBossLevel();
            }           

            // Boss spawns ignore blockNextSpawn. Charge uses the boss platform width at speed 0,
            // and BombThrow uses the normal width and speed with whatever PlatformToSpawn holds.
            if (IsNextBossLevel)
            {
                switch (PlayerDataManager.Instance.BossMechanics)
                {
                    case BossMechanicsEnum.Charge:                       
                        SpawnPlatforms(DB.GameData.BossData.BossPlatformWidth, 1, 0);
                        break;
                    case BossMechanicsEnum.BombThrow:
                        SpawnPlatforms(currentPlatformWidth, 1, currentPlatformSpeed);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Consumes the one skip set by CheckContinuePlatformsSpawn, whose top-up already
                // placed this platform.
                if (blockNextSpawn)
                {
                    blockNextSpawn = false;
                }
                else
                {
                    SpawnPlatforms(currentPlatformWidth, 1, currentPlatformSpeed);
                }
            }
        }      

        /// <summary>
        /// One-shot from OnExpandComplete, and also called directly when the whole-destructable
        /// timer ends. From then on, each spawn runs DecreaseExpandedPlatformCount.
        /// </summary>
        private void AddExpandPrespawnListener()
        {
            Player.OnExpandComplete -= AddExpandPrespawnListener;
            OnPreSpawn += DecreaseExpandedPlatformCount;
        }

        /// <summary>
        /// Runs once per spawn after an expansion or whole-destructable run, counting
        /// expandedPlatformsCount down.
        /// </summary>
        private void DecreaseExpandedPlatformCount()
        {
            // Keeps special-zone rolls off until a bonus or boss level is pending.
            isExpandingZone = (IsNextBonusLevel || IsNextBossLevel) ? false : true;
            expandedPlatformsCount--;            

            if (IsNextBonusLevel || IsNextBossLevel)
            {
                if(IsNextBossLevel)
                {
                    PlatformToSpawn = DefinePoolerForBoss();
                }
                else if(IsNextBonusLevel)
                {
                    PlatformToSpawn = null;
                }

                // Even with a bonus or boss pending, normal platforms continue while the platforms
                // below the player plus zone progress still fall short of PlatformCount.
                if (GetPlatformsUnderPlayer(true).Length + CurrentDestroyedPlatformCount - expandedPlatformsCount < currentLevelData.PlatformCount)
                {
                    PlatformToSpawn = platformPooler;
                }
            }
            else
            {
                ChangePoolerType();
            }

            // When the count reaches exactly 0, the handler detaches itself and raises
            // OnWholeDestructableEnd.
            if (expandedPlatformsCount == 0)
            {
                OnPreSpawn -= DecreaseExpandedPlatformCount;
                OnWholeDestructableEnd();               
            }            
        }

        /// <summary>
        /// Whether this handler is attached to OnPreSpawn decides whether a destruction counts
        /// toward the zone; the phases detach it and attach it back.
        /// </summary>
        private void IncreaseCurrentDestroyedPlatforms()
        {
            CurrentDestroyedPlatformCount++;

            print("In-Zone destroyed platforms: " + CurrentDestroyedPlatformCount);
        }

        public static event Action OnWholeDestructableEnd = delegate { };
        /// <summary>
        /// Linear interpolation from oldValue to newValue by zone progress over
        /// levelData.PlatformCount. Going from 3 to 1 over 20 platforms at progress 10 gives 3 - 2
        /// * 10 / 20 = 2.
        /// </summary>
        private float ChangeValueSlightly(float oldValue, float newValue, LevelData levelData)
        {
            if (oldValue == newValue)
            {
                return oldValue;
            }
            else
            {
                 float min, max, value;
                var totalPlatfoms = CurrentDestroyedPlatformCount + ExistingPlatformStartCount - expandedPlatformsCount;
                // Past the current zone, progress restarts for the next zone. With PlatformCount
                // 20, progress 25 becomes 5 and is divided by the PlatformCount of the level data
                // passed in, which CheckLevelData then gives as the next zone's.
                var platformValue = totalPlatfoms <= currentLevelData.PlatformCount ? totalPlatfoms : totalPlatfoms - currentLevelData.PlatformCount;

                if (oldValue > newValue)
                {
                    min = newValue;
                    max = oldValue;

                    value = oldValue - ((max - min) * (platformValue) / levelData.PlatformCount);
                }
                else
                {
                    min = oldValue;
                    max = newValue;

                    value = min + ((max - min) * (platformValue) / levelData.PlatformCount);
                }

                return value;
            }
        }

        /// <summary>
        /// Picks the pooler from the ZoneType returned by CheckLevelData, which past a zone's last
        /// platform is the next zone's, so the first platform of a new zone already has its type.
        /// Unlisted types fall back to platformPooler.
        /// </summary>
        public void ChangePoolerType()
        {
            var levelData = CheckLevelData();

            switch (levelData.ZoneType)
            {
                case ZoneTypeEnum.Normal:
                    PlatformToSpawn = platformPooler;
                    break;
                case ZoneTypeEnum.Inverse:
                    PlatformToSpawn = inversePlatformPooler;
                    break;
                case ZoneTypeEnum.Dodging_Push:
                    PlatformToSpawn = dodgingPlatformPooler;
                    break;
                default:
                    PlatformToSpawn = platformPooler;
                    break;
            }
        }

        private Coroutine destructablePlatformsCoroutine;
        /// <summary>
        /// Restarts the whole-destructable timer if one is running, rather than running two at
        /// once.
        /// </summary>
        public void SpawnWholeDestructable()
        {                       
            if (destructablePlatformsCoroutine != null)
            {
                StopCoroutine(destructablePlatformsCoroutine);
            }

            destructablePlatformsCoroutine = StartCoroutine(StartSpawnWholeDestructablePlatforms());
        }

        /// <summary>
        /// Attached when the whole-destructable timer ends. Hits on whole-destructable platforms
        /// leave it attached; the first hit on any other platform detaches it and raises
        /// OnWholeDestructableEnd.
        /// </summary>
        private void CheckIsWholeDestructable(DestructablePlatform destructablePlatform)
        {
            if (!destructablePlatform.Platform.IsWholeDestructable)
            {
                Player.OnDestructableHit -= CheckIsWholeDestructable;
                OnWholeDestructableEnd();
            }
        }

        /// <summary>
        /// On a zone expansion, the column below the player is rebuilt with static platforms, zone
        /// counting and pooler switching are detached, and the expansion countdown is armed for
        /// when OnExpandComplete fires.
        /// </summary>
        private void CurrentZoneExpander(SpecialZoneType zoneType)
        {     
            Player.OnExpandComplete += AddExpandPrespawnListener;

            // Removes the scene's starting platforms from zone progress until
            // DecreaseExpandedPlatformCount counts this back down.
            expandedPlatformsCount = ExistingPlatformStartCount;

            if (IsNextBonusLevel || IsNextBossLevel)
            {
                PlatformToSpawn = platformPooler;
            }
            else
            {
                ChangePoolerType();
            }

            // A degradeCount of 0 rebuilds ExistingPlatformStartCount - 1 platforms below the
            // platform nearest the player.
            DegradeExistingPlatforms(isWholeDestructable, 0);

            OnPreSpawn -= IncreaseCurrentDestroyedPlatforms;
            OnAfterPreSpawn -= ChangePoolerType;

            isExpandingZone = true;
        }

        /// <summary>
        /// Reverses CurrentZoneExpander. Zone counting resumes, and pooler switching resumes unless
        /// a bonus or boss level is pending, in which case the pooler stays null or the boss's.
        /// </summary>
        private void CurrentZoneNormalizer()
        {            
            OnPreSpawn += IncreaseCurrentDestroyedPlatforms;

            if(IsNextBonusLevel || IsNextBossLevel)
            {
                if (IsNextBossLevel)
                {
                    PlatformToSpawn = DefinePoolerForBoss();
                }
                else if (IsNextBonusLevel)
                {
                    PlatformToSpawn = null;
                }
            }
            else
            {
                OnAfterPreSpawn += ChangePoolerType;
                ChangePoolerType();
            }            

            Platform[] platformsBelow = GetPlatformsUnderPlayer(true);

            isExpandingZone = false;        
        }

        /// <summary>
        /// Charge spawns normal platforms. BombThrow and any other mechanic get null, so
        /// SpawnPlatforms places nothing while that pooler is set.
        /// </summary>
        private Pooler DefinePoolerForBoss()
        {
            Pooler bonusPooler = null;

            switch (PlayerDataManager.Instance.BossMechanics)
            {                
                case BossMechanicsEnum.Charge:
                    bonusPooler = platformPooler;
                    break;
                case BossMechanicsEnum.BombThrow:
                    break;
                    
            }

            return bonusPooler;
        }

        /// <summary>
        /// Runs for the BonusTime entry at the player's upgrade level. PlatformToSpawn is set to
        /// platformPooler and isWholeDestructable holds, so new platforms take
        /// wholeDestructableWidth. Afterwards the previous pooler comes back, the expansion
        /// countdown starts, and CheckIsWholeDestructable watches the next hits.
        /// </summary>
        private IEnumerator StartSpawnWholeDestructablePlatforms()
        {            
            int bonusLevel = PlayerDataManager.Instance.GetBonusUpgradeLevel(SpecialZoneType.DestructableWholeZone);
            float destructableSpawnTime = DB.GameData.GetBonusData(SpecialZoneType.DestructableWholeZone).BonusTime[bonusLevel];           
            var oldPooler = PlatformToSpawn;

            PlatformToSpawn = platformPooler;
            this.isWholeDestructable = true;

            UI.CounterManager.Instance.StartCounter(SpecialZoneType.DestructableWholeZone, destructableSpawnTime);

            yield return new WaitForSeconds(destructableSpawnTime);

            AddExpandPrespawnListener();

            PlatformToSpawn = oldPooler;  
            Player.OnDestructableHit += CheckIsWholeDestructable;
            isWholeDestructable = false;
            destructablePlatformsCoroutine = null;
        }

        /// <summary>
        /// Rebuilds platforms below the player as static platforms of the old width, starting one
        /// gap below the platform nearest the player. It then tops the column up through
        /// CheckContinuePlatformsSpawn.
        /// </summary>
        private void DegradeExistingPlatforms(bool isWholeDestructable = true, int degradeCount = 0)
        {
            float platformSpeed;
            float oldPlatformWidth = isWholeDestructable ? wholeDestructableWidth : currentPlatformWidth;
            var platformQueue = platformsQueue.ToList();            
            Platform[] platformsBelow = GetPlatformsUnderPlayer(true);            
            var closestPlatformToPlayer = GetClosestPlatformToPlayer();
            // The offset is the gap plus the nearest platform's height, times
            // CheckPlatformSpawnOffset, which is 7 units below it with the default values.
            NextPlatformPosition = closestPlatformToPlayer.transform.position - Vector3.up * (platformHeightDistance + closestPlatformToPlayer.PlatformHeight) * CheckPlatformSpawnOffset();
            int maxDegradeCount;

            // A count of 0 means rebuilding all but one starting platform, and then the loop never
            // reaches its else branch. A positive count is capped at ExistingPlatformStartCount,
            // and the remaining iterations clear the flags. With 5 starting platforms and
            // degradeCount 2, platforms 0 and 1 are rebuilt, iterations 2 to 4 clear
            // isWholeDestructable, and CheckContinuePlatformsSpawn(2, 5) adds up to three more.
            if (degradeCount == 0)
            {                
                maxDegradeCount = ExistingPlatformStartCount - 1;
                degradeCount = (ExistingPlatformStartCount - 1);                
            }
            else
            {              
                maxDegradeCount = ExistingPlatformStartCount;
                degradeCount = (degradeCount >= ExistingPlatformStartCount) ? ExistingPlatformStartCount : degradeCount;
            }

            // Keeps in the queue only the platforms above the highest platform below the player,
            // since the lower ones are being replaced.
            if (platformsBelow.Length != 0)
            {
                platformsQueue.Clear();

                platformQueue.ForEach((GameObject o) =>
                {
                    // This compares localPosition with the world position of platformsBelow[0], so
                    // the filter relies on both sharing the same frame.
                    if (o.transform.localPosition.y > platformsBelow[0].transform.position.y)
                    {
                        platformsQueue.Enqueue(o);
                    }
                });
            }            

            for (int i = 0; i < maxDegradeCount; i++)
            {
                if (degradeCount - i > 0)
                {                    
                    if (platformsBelow.Length != 0)
                    {
                        if (i < platformsBelow.Length)
                        {                            
                            // platformsBelow is ordered highest first. For each i within it, that
                            // platform is deactivated and a static one is placed at the current
                            // spawn point, which InitObject moves down each time.
                            platformsBelow[i].gameObject.SetActive(false);
                        }

                        platformSpeed = 0;
                        InitObject(NextPlatformPosition, platformsQueue, platformPooler, oldPlatformWidth, basePlatformHeight, platformSpeed, false);
                    }
                    else
                    {
                        platformSpeed = 0;
                        InitObject(NextPlatformPosition, platformsQueue, platformPooler, oldPlatformWidth, basePlatformHeight, platformSpeed, false);
                    }
                }
                else
                {                    
                    if (platformsBelow.Length == 0)
                    {
                        blockNextZoneCheck = false;
                    }
                    this.isWholeDestructable = false;
                }            
            }            

            CheckContinuePlatformsSpawn(degradeCount, maxDegradeCount);
        }

        /// <summary>
        /// Adds platforms after a partial rebuild until maxPlatforms is reached, without passing
        /// the zone's PlatformCount. Zone checks are blocked meanwhile, and the next Spawn is told
        /// to skip, since its platform is already placed.
        /// </summary>
        private void CheckContinuePlatformsSpawn(int degradedPlatforms, int maxPlatforms)
        {
            if (degradedPlatforms >= maxPlatforms)
            {
                return;
            }

            blockNextZoneCheck = true;
            blockNextSpawn = true;
            int currentI = 1;

            for (int i = degradedPlatforms; i < maxPlatforms; i++)
            {
                // currentI counts the platforms added here, so a match means this is the zone's
                // last platform. With 17 destroyed, PlatformCount 20 and a call with (2, 5), two
                // normal platforms are added, and the third is the zone's last.
                if (CurrentDestroyedPlatformCount + currentI == currentLevelData.PlatformCount)
                {
                    // With a bonus or boss pending, nothing is added and the next Spawn is allowed
                    // again. currentI stays unchanged, so later iterations land here too and add
                    // nothing.
                    if (IsNextBonusLevel || IsNextBossLevel)
                    {
                        blockNextSpawn = false;
                    }
                    else
                    {
                        CheckNextPlatformPosition();
                        ChangePoolerType();
                        SpawnPlatforms(currentPlatformWidth);

                        currentI++;
                    }
                }
                else if(CurrentDestroyedPlatformCount + currentI < currentLevelData.PlatformCount)
                {
                    // Platforms still inside the zone use the normal pooler, whatever the zone
                    // type.
                    PlatformToSpawn = platformPooler;
                    SpawnPlatforms(currentPlatformWidth);

                    currentI++;
                }
                else
                {
                    break;
                }                                      
            }

            // Applies the Dodging_Push extra gap once more after the top-up.
            CheckNextPlatformPosition();
            blockNextZoneCheck = false;
        }

        /// <summary>
        /// In a Dodging_Push zone with no bonus or boss pending, moves the spawn point down by the
        /// zone's PlatformSpawnRate.
        /// </summary>
        private void CheckNextPlatformPosition()
        {
            var nextPlatformPosition = NextPlatformPosition;

            if (CheckLevelData().ZoneType == ZoneTypeEnum.Dodging_Push && !IsNextBonusLevel && !IsNextBossLevel)
            {
                nextPlatformPosition = NextPlatformPosition - Vector3.up * DB.GameData.DodgingPushData.PlatformSpawnRate;
            }

            NextPlatformPosition = nextPlatformPosition;
        }

        /// <summary>
        /// When a push platform is fully destroyed, zone counting is swapped for the push-bonus
        /// spawn counter, zone checks are blocked, new platforms use the whole-destructable width,
        /// and PlatformsForPushBonus platforms are rebuilt below the player.
        /// </summary>
        private void FullPushPlatformBreak()
        {
            OnPreSpawn += CheckPushBonusSpawnEnded;
            OnPreSpawn -= IncreaseCurrentDestroyedPlatforms;

            PlatformToSpawn = platformPooler;            
            blockNextZoneCheck = true;
            isWholeDestructable = true;

            DegradeExistingPlatforms(true, PlatformsForPushBonus);
        }

        [Space]
        private int platformsInPushBonusSpawned = 0;
        private int platformsInPushBonusToBreak = 0;
        /// <summary>
        /// Runs on each spawn during the push bonus and counts spawns until PlatformsForPushBonus -
        /// ExistingPlatformStartCount is reached. With the default 2 and five starting platforms,
        /// that limit is -3, so the first call already ends the count.
        /// </summary>
        private void CheckPushBonusSpawnEnded()
        {
            if (IsNextBossLevel)
            {
                PlatformToSpawn = DefinePoolerForBoss();
            }
            else
            {
                PlatformToSpawn = platformPooler;
            }

            if (platformsInPushBonusSpawned < (PlatformsForPushBonus - ExistingPlatformStartCount))
            {
                platformsInPushBonusSpawned++;
            }
            else
            {
                OnPreSpawn -= CheckPushBonusSpawnEnded;
                OnSpawned += PushBonusSpawnEnded;

                Player.OnDestroyPlatform += CheckPushBonusPlatformsEnded;

                // Removing and adding Spawn moves it to the end of Player.OnDestroyPlatform's
                // invocation list, so CheckPushBonusPlatformsEnded runs before it on each
                // destruction.
                Player.OnDestroyPlatform -= Spawn;
                Player.OnDestroyPlatform += Spawn;

                blockNextZoneCheck = false;
                platformsInPushBonusSpawned = 0;
                // The smaller of PlatformsForPushBonus and ExistingPlatformStartCount.
                platformsInPushBonusToBreak = (PlatformsForPushBonus > ExistingPlatformStartCount) ? ExistingPlatformStartCount: PlatformsForPushBonus;

                // Counts the current destruction as the first of these.
                CheckPushBonusPlatformsEnded();
            } 
        }

        /// <summary>
        /// Counts destructions down and reattaches zone counting once the counter goes below 0.
        /// With a start value of 2, the call from CheckPushBonusSpawnEnded leaves 1, the next
        /// destruction leaves 0, and the one after leaves -1. Since this runs before Spawn, that
        /// last destruction is counted.
        /// </summary>
        private void CheckPushBonusPlatformsEnded()
        {
            platformsInPushBonusToBreak--;

            if (platformsInPushBonusToBreak < 0)
            {
                Player.OnDestroyPlatform -= CheckPushBonusPlatformsEnded;               

                // Removing before adding keeps a single subscription, because adding a delegate
                // already in the list adds a second copy that would count each destruction twice.
                OnPreSpawn -= IncreaseCurrentDestroyedPlatforms;
                OnPreSpawn += IncreaseCurrentDestroyedPlatforms;
            }
        }

        /// <summary>
        /// One-shot on the first platform spawned after the push-bonus count ends. It clears the
        /// push flags and restores zone-based pooler choice unless a bonus or boss level is
        /// pending, and it also clears IsNextBossLevel.
        /// </summary>
        private void PushBonusSpawnEnded(Platform platform, int count)
        {
            OnSpawned -= PushBonusSpawnEnded;
            blockNextZoneCheck = false;
            isWholeDestructable = false;            

            if (!IsNextBonusLevel && !IsNextBossLevel)
            {
                ChangePoolerType();
            }

            IsNextBossLevel = false;
        }

        /// <summary>
        /// Places one platform at NextPlatformPosition with PlatformToSpawn, and does nothing when
        /// that pooler is null.
        /// </summary>
        private void SpawnPlatforms(float middleWidth, float platformHeight = 1, float platformSpeed = 0)
        {                   
            if (PlatformToSpawn != null)
            {
                // Whole-destructable platforms take the fixed wide width and no random X, and
                // Dodging_Push zones also turn random X off.
                float oldPlatformWidth = isWholeDestructable ? wholeDestructableWidth : middleWidth;
                bool randomPositionX = isWholeDestructable ? false : true;

                switch (CheckLevelData().ZoneType)
                {
                    case ZoneTypeEnum.Dodging_Push:
                        randomPositionX = false;
                        break;
                }

                InitObject(NextPlatformPosition, platformsQueue, PlatformToSpawn, oldPlatformWidth, platformHeight, platformSpeed, randomPositionX);
            }
        }

        /// <summary>
        /// Restarts the slow-down timer if one is running.
        /// </summary>
        public void SlowDownPlatforms()
        {
            if (slowDownCoroutine != null)
                StopCoroutine(slowDownCoroutine);                                

            slowDownCoroutine = StartCoroutine(StartSlowDownPlatforms());
        }

        private Coroutine slowDownCoroutine;

        /// <summary>
        /// For the BonusTime entry at the player's upgrade level, slows the platforms at or below
        /// the player, along with all platforms spawned meanwhile through Init. It then restores
        /// speed 1.
        /// </summary>
        private IEnumerator StartSlowDownPlatforms()
        {
            int bonusLevel = PlayerDataManager.Instance.GetBonusUpgradeLevel(SpecialZoneType.SlowDownZone);
            float slowDownTime = DB.GameData.GetBonusData(SpecialZoneType.SlowDownZone).BonusTime[bonusLevel];
            float slowDownValue = DB.GameData.GetBonusData(SpecialZoneType.SlowDownZone).BonusValue;

            UI.CounterManager.Instance.StartCounter(SpecialZoneType.SlowDownZone, slowDownTime);

            // skipFirst false includes platforms up to 0.5 units above the player, so the nearest
            // platform below the player is included.
            Platform[] platformsBelow = GetPlatformsUnderPlayer(false);

            slowDownMultiplier = slowDownValue;

            for (int i = 0; i < platformsBelow.Length; i++)
                platformsBelow[i].ChangeSpeed(slowDownMultiplier);
            
            yield return new WaitForSeconds(slowDownTime);

            // Queried again after the wait, so platforms spawned during the slow-down are restored
            // as well.
            platformsBelow = GetPlatformsUnderPlayer(false);

            slowDownMultiplier = 1;

            for (int i = 0; i < platformsBelow.Length; i++)
            {
                platformsBelow[i].ChangeSpeed(slowDownMultiplier);
            }
        }

        /// <summary>
        /// Puts a platform from destroyedPlatformPooler at the given platform's position and, when
        /// hide is true, deactivates the original. platformsQueue is left unchanged, and a null
        /// platform returns null.
        /// </summary>
        public Platform ReplacePlatformWithDestroyedOne(Platform platform, bool hide = true)
        {
            Platform destroyedPlatform = destroyedPlatformPooler.GetObjectFromPool().GetComponent<Platform>();

            if (platform != null)
            {
                Vector3 platformPos = platform.transform.position;

                destroyedPlatform.transform.position = platformPos;

                platform.gameObject.SetActive(!hide);
                destroyedPlatform.gameObject.SetActive(true);                
            }
            else
            {
                destroyedPlatform = null;
            }

            return destroyedPlatform;
        }

        /// <summary>
        /// Puts a platform from damagedPlatformPooler at the given platform's position. It also
        /// takes the original's place in platformsQueue, keeping queue order, and the original is
        /// deactivated. A null platform returns null and leaves the queue as it was.
        /// </summary>
        public Platform ReplacePlatformWithDamagedOne(Platform platform, bool hide = true)
        {
            Platform damagedPlatform = damagedPlatformPooler.GetObjectFromPool().GetComponent<Platform>();            

            if (platform != null)
            {
                Vector3 platformPos = platform.transform.position;

                damagedPlatform.transform.position = platformPos;
                damagedPlatform.gameObject.SetActive(true);
            }
            else
            {
                damagedPlatform = null;
            }

            var platformQueue = platformsQueue.ToList();

            for (int i = 0; i < platformQueue.Count; i++)
            {
                if(platform != null && platformQueue[i] == platform.gameObject)
                {
                    platformQueue[i].SetActive(false);
                    platformQueue[i] = damagedPlatform.gameObject;
                }
            }

            platformsQueue.Clear();

            for (int i = 0; i < platformQueue.Count; i++)
            {
                platformsQueue.Enqueue(platformQueue[i]);
            }

            return damagedPlatform;
        }

        /// <summary>
        /// Measures by squared distance from each platform's position, lowered by its
        /// PlatformHeight, to the player. Returns null when no queued object has a Platform.
        /// </summary>
        public Platform GetClosestPlatformToPlayer()
        {
            Platform closestPlatform;
            var platformQueueArray = platformsQueue.ToArray();
            var platformList = new List<Platform>();

            for (int i = 0; i < platformQueueArray.Length; i++)
            {
                var platform = platformQueueArray[i].GetComponent<Platform>();

                if (platform)
                {
                    platformList.Add(platform);
                }
            }

            closestPlatform = platformList
                .OrderBy(i => (i.transform.position - Vector3.up * i.PlatformHeight - GameManager.Instance.Player.transform.position).sqrMagnitude)
                .FirstOrDefault();

            return closestPlatform;
        }

        /// <summary>
        /// Returns queued platforms at or below a depth under the player, highest first. With
        /// skipFirst, the depth is platformHeightDistance - 1 (5 by default), which leaves out the
        /// platform right under the player. Otherwise it is -0.5, which also takes platforms up to
        /// half a unit above.
        /// </summary>
        public Platform[] GetPlatformsUnderPlayer(bool skipFirst = true)
        {                        
            var platformQueueArray = platformsQueue.ToArray();            
            var platformList = new List<Platform>();            
            float minPlatformHeight = skipFirst ? platformHeightDistance - 1 : -0.5f;                        

            for (int i = 0; i < platformQueueArray.Length; i++)
            {
                var platform = platformQueueArray[i].GetComponent<Platform>();                

                if (platform)
                {
                    if(platform.GetPlatformPositionY <= GameManager.Instance.Player.transform.position.y - minPlatformHeight)
                    {
                        platformList.Add(platform);
                    }
                }
            }

            platformList = platformList.OrderByDescending(i => i.GetPlatformPositionY).ToList();

            return platformList.ToArray();
        }

        /// <summary>
        /// Stops the nearest platform when the player's X lies within its middle width.
        /// </summary>
        public void StopDestructableIfUnderPlayer()
        {          
            var closestPlatform = GetClosestPlatformToPlayer();

            if (CheckIsPlayerAboveDestructable(closestPlatform))
            {
                closestPlatform.StopPlatform();
            }
        }

        /// <summary>
        /// Open interval on X around the platform center: a platform at x 2 with middle width 6
        /// covers -1 to 5, both ends excluded. Without an argument it takes the highest platform at
        /// or below the player, and it throws IndexOutOfRangeException when there is none.
        /// </summary>
        public bool CheckIsPlayerAboveDestructable(Platform closestPlatform = null)
        {
            if (closestPlatform == null)
            {
                closestPlatform = GetPlatformsUnderPlayer(false)[0];
            }

            bool isAbove = false;

            float minDestructableWidth = closestPlatform.transform.position.x - closestPlatform.MiddlePlatformWidth / 2;
            float maxDestructableWidth = closestPlatform.transform.position.x + closestPlatform.MiddlePlatformWidth / 2;
            float playerPositionX = GameManager.Instance.Player.transform.position.x;            

            if (minDestructableWidth < playerPositionX && playerPositionX < maxDestructableWidth)
            {
                isAbove = true;
            }

            return isAbove;
        }

        /// <summary>
        /// Same test over a window shrunk by platformCenterOffset: with 0.1, a platform at x 2 with
        /// middle width 6 covers 1.7 to 2.3.
        /// </summary>
        public bool CheckIsPlayerAboveDestructableCenter(Platform closestPlatform = null)
        {
            if (closestPlatform == null)
            {
                closestPlatform = GetPlatformsUnderPlayer(false)[0];
            }

            bool isAbove = false;

            float minDestructableWidth = closestPlatform.transform.position.x - closestPlatform.MiddlePlatformWidth / 2 * platformCenterOffset;
            float maxDestructableWidth = closestPlatform.transform.position.x + closestPlatform.MiddlePlatformWidth / 2 * platformCenterOffset;
            float playerPositionX = GameManager.Instance.Player.transform.position.x;
            
            if (minDestructableWidth < playerPositionX && playerPositionX < maxDestructableWidth)
            {
                isAbove = true;
            }

            return isAbove;
        }

        /// <summary>
        /// Takes one object from the pooler, places and initializes it, and moves the spawn point
        /// down. A special zone is rolled from progress only outside expansion, whole-destructable
        /// and boss phases. PushPlatform zones get a random height between the level's minimum and
        /// maximum, rounded.
        /// </summary>
        private void InitObject(Vector3 newPos, Queue<GameObject> queueToPush, 
            Pooler pooler, float middleWidth = 1, float platformHeight = 1, float speed = 0, bool randomPositionX = true)
        {
            int locksCount = 1;
            float thisPlatformHeight = platformHeight;

            SpecialZoneType specialZoneType = SpecialZoneType.NotDefined;

            // Unlike zone progress elsewhere, this leaves out expandedPlatformsCount; the same
            // value goes out with OnSpawned.
            int platformValue = CurrentDestroyedPlatformCount + ExistingPlatformStartCount;

            if (!isExpandingZone && !isWholeDestructable)
            {
                if (specialZoneController != null && !IsNextBossLevel)
                {
                    specialZoneType = specialZoneController.GetSpecialZoneType(platformValue, SpecialZoneRandomizationTypeEnum.Random);
                }

                switch (specialZoneType)
                {
                    case SpecialZoneType.PushPlatform:
                        var levelData = CheckLevelData();
                        thisPlatformHeight = (int)Math.Round(UnityEngine.Random.Range(levelData.MinPlatformHeight, levelData.MaxPlatformHeight));                        
                        break;
                    default:
                        break;
                }
            }            

            var platformGO = pooler.GetObjectFromPool();
            queueToPush.Enqueue(platformGO);            
            platformGO.SetActive(true);
            platformGO.transform.position = newPos;

            float platformDistance = CheckLevelData().ZoneType == ZoneTypeEnum.Dodging_Push && !blockNextZoneCheck ? DB.GameData.DodgingPushData.PlatformSpawnRate : platformHeightDistance; 
            // Moves down by the gap plus this platform's height, times the spawn offset
            // multiplier: 6 + 1 = 7 units by default, or 9 for a push platform of height 3.
            // Dodging_Push zones use their PlatformSpawnRate as the gap unless zone checks are
            // blocked.
            NextPlatformPosition -= Vector3.up * (platformDistance + thisPlatformHeight) * CheckPlatformSpawnOffset();            

            // Keeps the queue within the pool's max size by deactivating the oldest platform.
            if (queueToPush.Count > pooler.GetMaxPoolSize)
            {
                queueToPush.Dequeue().SetActive(false);
            }

            var platform = platformGO.GetComponent<Platform>();

            if (platform != null)
            {
                float platformWidthOffset = 1;

                if (!isWholeDestructable && !IsNextBossLevel)
                {
                    // Inverse platforms get 1 / (2m) instead of the multiplier m, for example 0.4
                    // when m is 1.25.
                    platformWidthOffset = platform.PlatformType == PlatformTypeEnum.Inverse ? 1 / (2 * zonePlatformWidthMultiplier) : zonePlatformWidthMultiplier;
                }
                               
                platform.Init(middleWidth * platformWidthOffset, thisPlatformHeight, speed, slowDownMultiplier, specialZoneType, locksCount, randomPositionX, isWholeDestructable);
                OnSpawned(platform, platformValue);
            }           
        }
        
        /// <summary>
        /// One-shot: detaches itself, then empties the list of scene platforms, which stay queued
        /// in platformsQueue.
        /// </summary>
        private void ClearExistingPlatformList()
        {
            OnEndZone -= ClearExistingPlatformList;
            existingPlatforms.Clear();
        }
    }
}
