/*
 * Runs boss levels on top of UITimer, in the same arm-then-check pattern as the bonus level. A
 * WorldSpawner pre-start event arms a zone check. When the zone is a boss zone, it announces the
 * level with the configured mechanics, creates the boss once, places it and assigns that
 * mechanic's animator controller. A Charge boss is parented to the combo canvas, and its level
 * ends when the disappear animation finishes. A BombThrow boss sits over the platform under the
 * player: each landed bomb gets a UITimer countdown, player hits flash a blind overlay, and the
 * level ends when the player hits the boss. Ending re-subscribes the pre-start handler, and for
 * BombThrow the bomb handlers as well, so the next boss zone runs the same way.
 */
using System.Collections.Generic;
using Drasarex.MB.UI;
using UnityEngine;

namespace Drasarex.MB.Core
{
    public class BossLevelManager : UITimer
    {
        /// <summary>
        /// Empty default handlers allow direct invocation with no null check.
        /// </summary>
        public static event System.Action<BossMechanicsEnum> OnBossLevelStarted = a => { };
        public static event System.Action OnBossLevelEnded = () =>{};
        
        [SerializeField] private GameObject rootHolder;
        [SerializeField] private Vector3 bossCanvasPositionOffset;
        [SerializeField] private Vector3 bossSpawnOffset;
        [SerializeField] private GameObject bossPrefab;
        [SerializeField] private TweenAlphaUI blindTween;

        /// <summary>
        /// Inspector list mapping each mechanic to an animator controller. It is copied into
        /// bossAnimators in Awake.
        /// </summary>
        [SerializeField] private List<BossAnimatorTypeItem> bossAnimatorTypeItems = new List<BossAnimatorTypeItem>(); 
        
        private Dictionary<BossMechanicsEnum, RuntimeAnimatorController> bossAnimators = new Dictionary<BossMechanicsEnum, RuntimeAnimatorController>();

        private GameObject bossObj;
        private Boss boss;

        public static BossLevelManager Instance { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
            InitBossAnimators();
        }

        protected override void OnEnable()
        {
            // The boss UI stays hidden until CheckIsBossLevel starts a boss level.
            rootHolder.SetActive(false);
            base.OnEnable();
            WorldSpawner.OnBossLevelPreStart += BossLevelPreStart;
            Boss.OnExplodeAllBombs += OnExplodeAllBombs;
            Boss.OnBombSpawned += OnBombSpawn;
            Boss.OnBossDead += OnBossDead;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // The player hit handlers are added only for BombThrow levels, but they are removed
            // here in every case. Removing a handler that was never added has no effect.
            Player.OnBossHit -= OnPlayerHitBoss;
            Player.OnNonLethalHit -= OnPlayerGotHit;
            WorldSpawner.OnBossLevelPreStart -= BossLevelPreStart;
            GameManager.OnChangeLevelData -= CheckIsBossLevel;
            Boss.OnExplodeAllBombs -= OnExplodeAllBombs;
            Boss.OnBombSpawned -= OnBombSpawn;
            Boss.OnBossDead -= OnBossDead;
            BossAnimationHandler.OnDissapearEnd -= OnBossDissapear;
        }

        private void InitBossAnimators()
        {
            // Dictionary.Add throws ArgumentException if the list contains the same mechanic
            // twice.
            bossAnimatorTypeItems.ForEach(item => bossAnimators.Add(item.bossMechanics, item.animator));
        }
        private void BossLevelPreStart()
        {
            WorldSpawner.OnBossLevelPreStart -= BossLevelPreStart;
            // Removing before adding keeps CheckIsBossLevel from being subscribed twice if
            // pre-start fires again before a boss zone is reached.
            GameManager.OnChangeLevelData -= CheckIsBossLevel;
            GameManager.OnChangeLevelData += CheckIsBossLevel;
        }

        private void CheckIsBossLevel()
        {
            // Checked on every level-data change. The handler removes itself at the first boss
            // zone, so the level starts only once.
            if (PlayerDataManager.Instance.CheckBossZone(GameManager.Instance.Player.SessionData.currentZone))
            {
                GameManager.OnChangeLevelData -= CheckIsBossLevel;
                OnBossLevelStarted(PlayerDataManager.Instance.BossMechanics);
                
                rootHolder.SetActive(true);
                if (bossObj == null)
                {
                    bossObj = Instantiate(bossPrefab);
                }

                // Read after the possible instantiation, so boss always refers to the object that
                // is reused.
                boss = bossObj.GetComponent<Boss>();

                Vector3 positionOfClosest;
                switch (PlayerDataManager.Instance.BossMechanics)
                {
                    case BossMechanicsEnum.Charge:
                        BossAnimationHandler.OnDissapearEnd += OnBossDissapear;
                        positionOfClosest = WorldSpawner.Instance.GetPlatformsUnderPlayer(true)[0].transform.position +
                                            bossSpawnOffset;
                        // The Charge boss goes to x 0, at the combo canvas's y plus the offset and
                        // at the offset's z. SetParent keeps this world position by default, and
                        // the boss then moves with the canvas.
                        bossObj.transform.position = new Vector3
                        {
                            x = 0,
                            y = GameManager.Instance.ComboCanvas.transform.position.y + bossCanvasPositionOffset.y,
                            z = bossCanvasPositionOffset.z
                        };
                        bossObj.transform.SetParent(GameManager.Instance.ComboCanvas.transform);
                        if (boss != null)
                        {
                            boss.Init();
                            Animator anim = boss.GetComponentInChildren<Animator>();
                            if (anim != null)
                            {
                                // The dictionary indexer throws KeyNotFoundException if no list
                                // entry covers the current mechanic.
                                anim.runtimeAnimatorController = bossAnimators[PlayerDataManager.Instance.BossMechanics];
                            }
                            else
                            {
                                Debug.Log("ERROR! There is no animator on boss");
                            }
                        }
                        break;
                    case BossMechanicsEnum.BombThrow:
                        // Subscribed only for BombThrow. A boss hit ends the level, and a
                        // non-lethal hit plays the blind overlay.
                        Player.OnBossHit += OnPlayerHitBoss;
                        Player.OnNonLethalHit += OnPlayerGotHit;
                        positionOfClosest = WorldSpawner.Instance.GetPlatformsUnderPlayer(true)[0].transform.position +
                                            bossSpawnOffset;
                        bossObj.transform.position = positionOfClosest;
                        if (boss != null)
                        {
                            // The object stays at the platform position plus offset, but Init
                            // receives a centred x. For example, (2, 5, 0) plus (0, 3, 0) places
                            // the object at (2, 8, 0) and calls Init with (0, 8, 0).
                            Vector3 spawnPosition = new Vector3(0, positionOfClosest.y, positionOfClosest.z);
                            boss.Init(spawnPosition);
                            Animator anim = boss.GetComponentInChildren<Animator>();
                            if (anim != null)
                            {
                                anim.runtimeAnimatorController = bossAnimators[PlayerDataManager.Instance.BossMechanics];
                            }
                            else
                            {
                                Debug.Log("ERROR! There is no animator on boss");
                            }
                        }
                        break;
                }
            }
        }


        private void OnExplodeAllBombs()
        {
            // Exploding all bombs ends the blind reaction and runs once, until OnPlayerHitBoss
            // re-subscribes it. It then destroys the platform closest to the player, if there is
            // one.
            Player.OnNonLethalHit -= OnPlayerGotHit;
            Boss.OnExplodeAllBombs -= OnExplodeAllBombs;
            Platform closestPlatformToPlayer = WorldSpawner.Instance.GetClosestPlatformToPlayer();
            if (closestPlatformToPlayer != null)
            {
                closestPlatformToPlayer.DestroyEntirePlatform(true);
            }
        }

        private void OnBossDead()
        {
            rootHolder.SetActive(false);
            // Once the boss is dead, new bombs get no timers. OnPlayerHitBoss re-subscribes this
            // handler for the next boss level.
            Boss.OnBombSpawned -= OnBombSpawn;
        }

        private void OnBombSpawn(Bomb bomb)
        {
            // These are per-bomb events. The timer starts only once the bomb lands, and a hit
            // before landing removes both handlers.
            bomb.OnHitByPlayer += DisableBombTimer;
            bomb.OnReachedPlatform += SetBombTimer;
        }

        private void SetBombTimer(Bomb bomb)
        {
            bomb.OnReachedPlatform -= SetBombTimer;
            // Passes the boss's bomb lifetime and the bomb object to the inherited
            // UITimer.SetTimer.
            SetTimer(boss.BombLifetime, bomb.gameObject);
        }

        private void DisableBombTimer(Bomb bomb)
        {
            bomb.OnReachedPlatform -= SetBombTimer;
            bomb.OnHitByPlayer -= DisableBombTimer;
            // Calls the inherited RemoveUpdateListener once the bomb is hit.
            RemoveUpdateListener();
        }

        private void OnPlayerHitBoss()
        {
            // Restores the handlers that were removed during the level before raising
            // OnBossLevelEnded, so the next boss zone is handled in the same way.
            Player.OnBossHit -= OnPlayerHitBoss;
            Boss.OnExplodeAllBombs += OnExplodeAllBombs;
            WorldSpawner.OnBossLevelPreStart += BossLevelPreStart;
            Boss.OnBombSpawned += OnBombSpawn;
            OnBossLevelEnded();
        }

        private void OnBossDissapear()
        {
            // Ends a Charge level and re-arms pre-start for the next boss.
            BossAnimationHandler.OnDissapearEnd -= OnBossDissapear;
            WorldSpawner.OnBossLevelPreStart += BossLevelPreStart;
            OnBossLevelEnded();
        }


        private void OnPlayerGotHit()
        {
            // Resetting first makes every hit replay the overlay from its beginning, even when the
            // previous flash has not finished.
            blindTween.ResetToBeginning();
            blindTween.PlayForward();
        }
    }
}
