using System;
using System.Collections;
using Drasarex.MB.UI;
using UnityEngine;

namespace Drasarex.MB.Core
{
    /// <summary>
    /// Drives the tutorial steps and the hints shown during them. At each first (platform, push
    /// platform and its safe zone, bonus chest, rhythm, boss bomb) the game stops and the hints ask
    /// for a tap or a long tap; the step goes on when the player does it. The dead zone is held by
    /// the events raised here; the end screen ends the tutorial.
    /// </summary>
    public class TutorialManager : MonoBehaviour
    {
        public static TutorialManager Instance { get; private set; }

        /// <summary>
        /// Static events start with empty handlers so raising them never needs a null check.
        /// </summary>
        public static event Action OnFirstPlatformDestroy = () => { };
        public static event Action OnFirstPushPlatformDestroy = () => { };
        public static event Action OnFirstBonusTaken = () => { };
        public static event Action OnAboveFirstRhythm = () => { };
        public static event Action OnFirstRhythmTaken = () => { };
        public static event Action OnFirstBoss = () => { };
        public static event Action OnTutorialEnd = () => { };
        public static event Action<HintTextEnum> OnRequestTextHint = _ => { };
        public static event Action OnHideTextHint = () => { };
        public static event Action OnRequestHandHint = () => { };
        public static event Action OnHideHandHint = () => { };
        public static event Action OnTutorialMaskTap = () => { };

        /// <summary>
        /// Seconds on the first push platform before its step is looked for (GameManager).
        /// </summary>
        [SerializeField] private float tutorialSkipDelay = 0.5f;
        /// <summary>
        /// How close in x the character must come to the first rhythm for its step.
        /// </summary>
        [SerializeField] private float rhythmReach = 0.5f;

        /// <summary>
        /// What the step waiting for the player does once the player taps; null while none waits.
        /// </summary>
        private Action onStepDone;
        /// <summary>
        /// The step waits for the tap's release instead of the tap.
        /// </summary>
        private bool isWaitingForRelease;
        private Platform firstRhythmPlatform;
        private bool isOnFirstRhythmPlatform;
        private Coroutine firstRhythmCoroutine;

        public float TutorialSkipDelay => tutorialSkipDelay;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Made before the Player, so a tap ends a step (and restarts time) before the Player's
        /// strike reads it.
        /// </summary>
        private void OnEnable()
        {
            if (!PlayerDataManager.Instance.IsTutorial) return;

            InputReader.OnTapDown += OnTapDown;
            InputReader.OnTapUp += OnTapUp;
            GameManager.OnFirstPlatformToDestroy += FirstPlatformStep;
            GameManager.OnAbovePushPlatform += PushPlatformStep;
            PushTimeFiller.OnFirstSafeZoneReach += SafeZoneStep;
            Player.OnFirstPushPlatformDestroyed += FirstPushPlatformDestroyed;
            GameManager.OnFirstBonusChest += FirstBonusChest;
            GameManager.OnAboveFirstBonusChest += BonusChestStep;
            ResourceSpawnController.OnFirstRhythmInPlatform += FirstRhythmInPlatform;
            BossLevelManager.OnBossLevelStarted += FirstBossStep;
            EndGameScreen.OnTutorialEndScreenActivated += TutorialEndScreenActivated;
        }

        private void OnDisable()
        {
            InputReader.OnTapDown -= OnTapDown;
            InputReader.OnTapUp -= OnTapUp;
            GameManager.OnFirstPlatformToDestroy -= FirstPlatformStep;
            GameManager.OnAbovePushPlatform -= PushPlatformStep;
            PushTimeFiller.OnFirstSafeZoneReach -= SafeZoneStep;
            Player.OnFirstPushPlatformDestroyed -= FirstPushPlatformDestroyed;
            GameManager.OnFirstBonusChest -= FirstBonusChest;
            GameManager.OnAboveFirstBonusChest -= BonusChestStep;
            ResourceSpawnController.OnFirstRhythmInPlatform -= FirstRhythmInPlatform;
            BossLevelManager.OnBossLevelStarted -= FirstBossStep;
            EndGameScreen.OnTutorialEndScreenActivated -= TutorialEndScreenActivated;
            // Added only while their step runs.
            Player.OnBonusTaken -= FirstBonusTaken;
            Boss.OnBombSpawned -= FirstBombSpawned;
            Player.OnJump -= CheckFirstRhythmPlatform;
            RhythmObject.OnRhythmCollided -= FirstRhythmTaken;
        }

        #region Steps
        /// <summary>
        /// Stops the game's time and shows the hints until the player taps (or releases the tap).
        /// </summary>
        private void WaitForPlayer(HintTextEnum hint, Action onDone, bool onRelease = false)
        {
            Debug.Log("Tutorial: " + hint);
            GameManager.Instance.SetGameTimeScale(0f);
            onStepDone = onDone;
            isWaitingForRelease = onRelease;
            OnRequestTextHint(hint);
            OnRequestHandHint();
        }

        private void OnTapDown()
        {
            if (!isWaitingForRelease) EndStep();
        }

        private void OnTapUp()
        {
            if (isWaitingForRelease) EndStep();
        }

        private void EndStep()
        {
            if (onStepDone == null) return;

            Action done = onStepDone;
            onStepDone = null;
            OnHideTextHint();
            OnHideHandHint();
            GameManager.Instance.SetGameTimeScale(1f);
            done();
        }

        /// <summary>
        /// The run starts with the tap on the first platform, which also breaks it.
        /// </summary>
        private void FirstPlatformStep()
        {
            WaitForPlayer(HintTextEnum.Tap, () => OnFirstPlatformDestroy());
        }

        private void PushPlatformStep()
        {
            WaitForPlayer(HintTextEnum.LongTap, () => { });
        }

        /// <summary>
        /// The push meter holds in its safe zone until the long tap is released: the tutorial's
        /// mask takes that release and pushes (PushTimeFiller).
        /// </summary>
        private void SafeZoneStep()
        {
            WaitForPlayer(HintTextEnum.Tap, () => OnTutorialMaskTap(), true);
        }

        private void FirstPushPlatformDestroyed()
        {
            OnFirstPushPlatformDestroy();
        }

        /// <summary>
        /// The dead zone, held since the chest came in sight, goes on once the chest's bonus is
        /// taken; a chest broken before its step comes needs no step.
        /// </summary>
        private void FirstBonusChest()
        {
            Player.OnBonusTaken += FirstBonusTaken;
        }

        private void BonusChestStep()
        {
            WaitForPlayer(HintTextEnum.Tap, () => { });
        }

        private void FirstBonusTaken(SpecialZoneType bonus)
        {
            Player.OnBonusTaken -= FirstBonusTaken;
            GameManager.OnAboveFirstBonusChest -= BonusChestStep;
            OnFirstBonusTaken();
        }

        /// <summary>
        /// The first rhythm under a platform: its step comes once the character stands on that
        /// platform right above it, so the tap breaks the platform and the fall takes the rhythm.
        /// A rhythm taken before that needs no step.
        /// </summary>
        private void FirstRhythmInPlatform(Transform rhythm, Platform platform)
        {
            ResourceSpawnController.OnFirstRhythmInPlatform -= FirstRhythmInPlatform;
            firstRhythmPlatform = platform;
            Player.OnJump += CheckFirstRhythmPlatform;
            RhythmObject.OnRhythmCollided += FirstRhythmTaken;
            firstRhythmCoroutine = StartCoroutine(StartWaitAboveFirstRhythm(rhythm));
        }

        /// <summary>
        /// Strikes reach the platform the character last landed on, so it must have landed there.
        /// </summary>
        private void CheckFirstRhythmPlatform()
        {
            isOnFirstRhythmPlatform = WorldSpawner.Instance.GetPlatformsUnderPlayer(false)[0] == firstRhythmPlatform;
        }

        private IEnumerator StartWaitAboveFirstRhythm(Transform rhythm)
        {
            Transform player = GameManager.Instance.Player.transform;
            while (!isOnFirstRhythmPlatform || Math.Abs(player.position.x - rhythm.position.x) > rhythmReach)
            {
                yield return null;
            }

            Player.OnJump -= CheckFirstRhythmPlatform;
            OnAboveFirstRhythm();
            WaitForPlayer(HintTextEnum.Tap, () => { });
        }

        private void FirstRhythmTaken(RhythmObject rhythm)
        {
            RhythmObject.OnRhythmCollided -= FirstRhythmTaken;
            Player.OnJump -= CheckFirstRhythmPlatform;
            StopCoroutine(firstRhythmCoroutine);
            OnFirstRhythmTaken();
        }

        /// <summary>
        /// The first boss's first bomb to land on the platform asks for the tap that kicks it back.
        /// </summary>
        private void FirstBossStep(BossMechanicsEnum bossMechanics)
        {
            BossLevelManager.OnBossLevelStarted -= FirstBossStep;
            Boss.OnBombSpawned += FirstBombSpawned;
            OnFirstBoss();
        }

        private void FirstBombSpawned(Bomb bomb)
        {
            Boss.OnBombSpawned -= FirstBombSpawned;
            bomb.OnReachedPlatform += FirstBombReachedPlatform;
        }

        private void FirstBombReachedPlatform(Bomb bomb)
        {
            bomb.OnReachedPlatform -= FirstBombReachedPlatform;
            WaitForPlayer(HintTextEnum.Tap, () => { });
        }

        private void TutorialEndScreenActivated()
        {
            Debug.Log("Tutorial: end");
            OnTutorialEnd();
        }
        #endregion
    }
}
