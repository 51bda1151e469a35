/*
 * Acts as the scene's single game controller. It subscribes to static events from the player,
 * world spawner, combo system and UI, and turns them into game state: zone indices and level data,
 * score, start, pause, continue, game over and restart. Awake replaces any earlier instance, and
 * Init subscribes handlers, picks a start zone and a different next zone, and resets time scale
 * and multipliers. A normal run starts after the initial fade and a tap, once the player is above
 * a destructable. In tutorial mode, one-shot handlers chain tutorial prompts to the first
 * destroyed platform, push platform and bonus chest. Time scale changes go through one tracked
 * coroutine, and RestartGame reloads the scene through OnDisable.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Drasarex.MB.UI;
using Drasarex.MB.Data;
using DarkTonic.MasterAudio;

namespace Drasarex.MB.Core
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Init and cleared in RestartGame before the object is destroyed.
        /// </summary>
        public static GameManager Instance { get; private set; }
        /// <summary>
        /// Every event starts with an empty handler, so it can be raised without a null check. They
        /// are static, so RemoveListeners must undo each subscription made on them.
        /// </summary>
        public static event Action<float> OnAdditionalScoreChange = _ => { };
        public static event Action<int> OnZoneChanged = _ => { };
        public static event Action<int> OnNextZoneChanged = _ => { };
        public static event Action OnChangeLevelData = () => { };
        public static event Action OnGameStarted = () => { };
        public static event Action OnGameOver = () => { };
        public static event Action OnContinueGame = () => { };
        public static event Action OnPreContinueGame = () => { };
        public static event Action<int> OnGainPoints = _ => { };
        public static event Action OnAppPaused = () => { };
        public static event Action OnAppUnpaused = () => { };
        public static event Action OnFirstPlatformToDestroy = () => { };
        public static event Action OnFirstPushPlatform = () => { };
        public static event Action OnAbovePushPlatform = () => { };
        public static event Action OnFirstBonusChest = () => { };
        public static event Action OnAboveFirstBonusChest = () => { };
        [SerializeField] private Camera mainCamera;
        [SerializeField] private Player player;
        [Header("Canvases")]
        [SerializeField] private GameObject inGameCanvas;
        [SerializeField] private GameObject comboCanvas;

        /// <summary>
        /// Kept so a new time scale change or SetGameTimeScale can stop a blend that is still
        /// running.
        /// </summary>
        private Coroutine timeScaleCoroutine;
        private Coroutine multiplyScoreCoroutine;

        /// <summary>
        /// Reset to 1 in Init and incremented by RandomZoneIndex, so tutorial zones are visited as
        /// 2, 3, 4 and so on.
        /// </summary>
        private int tutorialZoneIndex = 0;
        public LevelData CurrentLevelData { get; private set; }
        public Camera MainCamera => mainCamera;
        public Player Player => player;
        public GameObject ComboCanvas => comboCanvas;
        public Vector2 ComboCanvasRefRes => ComboCanvas.GetComponent<CanvasScaler>().referenceResolution;
        public GameObject InGameCanvas => inGameCanvas;

        private int _currentZoneIndex = 0;
        /// <summary>
        /// Logs and raises OnZoneChanged only when the value actually changes. StartZoneIndex
        /// returns at least 1 while the field starts at 0, so the first assignment in Init always
        /// raises the event.
        /// </summary>
        public int CurrentZoneIndex { get => _currentZoneIndex; private set
            {
                if (_currentZoneIndex != value)
                {
                    _currentZoneIndex = value;
                    Debug.LogFormat("Zone: {0} | Type: {1} | Platforms: {2}", _currentZoneIndex, DB.GameData.GetLevelData(_currentZoneIndex).ZoneType, DB.GameData.GetLevelData(_currentZoneIndex).PlatformCount);
                    OnZoneChanged(_currentZoneIndex);
                }
            }
        }

        private int _nextZoneIndex = 0;
        /// <summary>
        /// Raises OnNextZoneChanged only when the value actually changes.
        /// </summary>
        public int NextZoneIndex { get => _nextZoneIndex; private set
            {
                if (_nextZoneIndex != value)
                {
                    _nextZoneIndex = value;
                    OnNextZoneChanged(_nextZoneIndex);
                }
            }
        }

        public int CurrentDestroyedPlatforms { get; private set; }
        public CameraFollower CameraFollower { get; private set; }
        public bool IsGameStarted { get; private set; }
        public bool IsPaused { get; private set; }
        public float GameTimeScale { get; private set; }
        /// <summary>
        /// Replaced with the combo level on each combo change. It is multiplied with
        /// AdditiveScoreMultiplier in GainPoints.
        /// </summary>
        public float ScoreMultiplier { get; set; }
        /// <summary>
        /// Set to 1 by StartGame(true) and raised to the bonus value while the score multiplier
        /// bonus runs. Until the first StartGame(true) it is 0, so points scored before the game
        /// starts add nothing.
        /// </summary>
        public float AdditiveScoreMultiplier { get; private set; }

        /// <summary>
        /// Set only by RestartGame, and read in OnDisable to decide whether to reload the scene.
        /// </summary>
        private bool restartGame = false;
        private int scoreCount = 0;

        /// <summary>
        /// StartGame ignores taps until this is true, which happens when the first fade-out ends.
        /// </summary>
        private bool isInitialFaderEnded = false;

        private void Awake()
        {
            // Destroys the earlier instance's object, and Init then points Instance at this one.
            if (Instance != null) Destroy(Instance.gameObject);
            Init();
        }

        private void Start()
        {
            scoreCount = 0;
            // Reported like any score change, so the saved last score starts from zero each run.
            OnGainPoints(scoreCount);

            // Testing
            Reward bonus = DB.GameData.GetDailyBonus(1);
            bonus = DB.GameData.GetDailyBonus(5);

        }

        private void OnDisable()
        {
            // Handlers are detached before a restart reloads the scene, so a destroyed manager is
            // not called from static events.
            RemoveListeners();

            if (restartGame) Loader.Instance.LoadScene(SceneManager.GetActiveScene().name);
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                // Forwards the application pause state to listeners.
                OnAppPaused();
                print("Unfocused at " + Time.realtimeSinceStartup);
            }
            else
            {
                OnAppUnpaused();
                print("Focused at " + Time.realtimeSinceStartup);
            }
        }

        private void AddListeners()
        {
            Fader.OnFadeOutEnded += OnInitialFaderEnded;
            Player.OnDestroyPlatform += GainPoints;
            PushPlatformLevel.OnPushHit += GainPoints;
            Player.OnBonusPlatformReached += OnBonusPlatformReached;
            OnZoneChanged += SetCurrentLevelData;
            WorldSpawner.OnEndZone += UpdateZoneIndex;
            ComboManager.OnComboLevelChange += ChangeScoreMultiplier;
            WorldSpawner.OnAllDestroyedPlatformChange += OnDestroyedPlatform;
            RetryWindow.OnContinueGame += ContinueGame;
            PlayerAnimationHandler.OnChestOpenEnd += OnOpenChestEnd;
            WindowManager.OnWindowOpened += OnWindowOpened;
            EndGameScreen.OnRestartClick += RestartGame;
            PauseWindow.OnResumeGame += ResumeGame;
            Drasarex.MB.UI.GameOver.OnGameOverTextGone += DisableComboCanvas;


            // In tutorial mode, the fade starts the first-platform prompt and TutorialManager
            // starts the game. Otherwise any tap after the fade calls StartGame.
            if (PlayerDataManager.Instance.IsTutorial)
            {
                Fader.OnFadeOutEnded += FirstPlatformTutorial;
                TutorialManager.OnFirstPlatformDestroy += StartGame;
                OnChangeLevelData += CheckForBonusZone;
                OnChangeLevelData += CheckForPushBonusZone;
            }
            else
            {
                InputReader.OnTapDown += StartGame;
            }


        }

        /// <summary>
        /// Also removes handlers that are added only in some paths, such as the tutorial checks and
        /// HeartView. Removing a delegate that was never added leaves an event unchanged.
        /// </summary>
        private void RemoveListeners()
        {
            Fader.OnFadeOutEnded -= OnInitialFaderEnded;
            Player.OnDestroyPlatform -= GainPoints;
            PushPlatformLevel.OnPushHit -= GainPoints;
            Player.OnBonusPlatformReached -= OnBonusPlatformReached;
            OnZoneChanged -= SetCurrentLevelData;
            InputReader.OnTapDown -= StartGame;
            WorldSpawner.OnEndZone -= UpdateZoneIndex;
            ComboManager.OnComboLevelChange -= ChangeScoreMultiplier;
            WorldSpawner.OnAllDestroyedPlatformChange -= OnDestroyedPlatform;
            RetryWindow.OnContinueGame -= ContinueGame;
            PlayerAnimationHandler.OnChestOpenEnd -= OnOpenChestEnd;
            WindowManager.OnWindowOpened -= OnWindowOpened;
            EndGameScreen.OnRestartClick -= RestartGame;
            PauseWindow.OnResumeGame -= ResumeGame;
            HeartView.OnHeartBroken -= DisableComboCanvas;
            Drasarex.MB.UI.GameOver.OnGameOverTextGone -= DisableComboCanvas;

            TutorialManager.OnFirstPlatformDestroy -= StartGame;
            Player.OnDestroyPlatform -= CheckForFirstPushPlatform;
            Player.OnDestroyPlatform -= CheckForFirstBonusChest;
            OnChangeLevelData -= CheckForPushBonusZone;
            OnChangeLevelData -= CheckForBonusZone;
        }

        private void Init()
        {
            Instance = this;
            IsGameStarted = false;
            // Listeners are attached before the zone is set, so SetCurrentLevelData receives the
            // first OnZoneChanged and loads CurrentLevelData.
            AddListeners();
            tutorialZoneIndex = 1;
            CurrentZoneIndex = StartZoneIndex();
            // Picked after CurrentZoneIndex because RandomZoneIndex excludes the current zone.
            NextZoneIndex = RandomZoneIndex();
            CurrentDestroyedPlatforms = 0;
            ScoreMultiplier = 1f;
            SetGameTimeScale(1f);
            CameraFollower = MainCamera.GetComponent<CameraFollower>();
        }

        /// <summary>
        /// Runs when the spawner reports the end of a zone. The old next zone becomes current, and
        /// a new next zone is drawn that differs from it.
        /// </summary>
        private void UpdateZoneIndex()
        {
            CurrentZoneIndex = NextZoneIndex;
            NextZoneIndex = RandomZoneIndex();
        }

        /// <summary>
        /// In tutorial mode, zones simply follow one after another. Otherwise it rerolls in the
        /// range 1 to Count-1 until it finds a zone that is neither the current one nor a start
        /// zone. The loop begins at the current index, so at least one roll always happens, and at
        /// least one other non-start zone must exist.
        /// </summary>
        private int RandomZoneIndex()
        {
            if (PlayerDataManager.Instance.IsTutorial)
            {
                tutorialZoneIndex += 1;
                return tutorialZoneIndex;
            }

            var zoneIndex = CurrentZoneIndex;
            while (zoneIndex == CurrentZoneIndex || DB.GameData.GetLevelData(zoneIndex).ZoneType == ZoneTypeEnum.StartZone)
            {
                zoneIndex = UnityEngine.Random.Range(1, DB.GameData.LevelData.Count);
            }
            return zoneIndex;
        }

        /// <summary>
        /// Tries index 1 first and rerolls until it finds a start zone, so at least one start zone
        /// must exist in that range.
        /// </summary>
        private int StartZoneIndex()
        {
            var zoneIndex = 1;
            while (DB.GameData.GetLevelData(zoneIndex).ZoneType != ZoneTypeEnum.StartZone)
            {
                zoneIndex = UnityEngine.Random.Range(1, DB.GameData.LevelData.Count);
            }
            return zoneIndex;
        }


        private void FirstPlatformTutorial()
        {
            // Unsubscribes itself, so the tutorial prompt starts only once.
            Fader.OnFadeOutEnded -= FirstPlatformTutorial;
            StartCoroutine(StartFirstPlatformTutorial());
        }

        private IEnumerator StartFirstPlatformTutorial()
        {
            // Checks once per frame until the player is above the centre of a destructable.
            while (!WorldSpawner.Instance.CheckIsPlayerAboveDestructableCenter())
            {
                yield return null;
            }

            OnFirstPlatformToDestroy();
        }


        /// <summary>
        /// If the current level offers the push platform bonus, it hooks a check onto every
        /// platform destruction and unsubscribes itself, so this hookup happens once per run.
        /// </summary>
        private void CheckForPushBonusZone()
        {
            foreach (var bonusId in CurrentLevelData.AvailableBonusID)
            {
                if (bonusId == (int)SpecialZoneType.PushPlatform)
                {
                    Player.OnDestroyPlatform += CheckForFirstPushPlatform;
                    OnChangeLevelData -= CheckForPushBonusZone;
                    break;
                }
            }
        }

        private void CheckForFirstPushPlatform()
        {
            // The first platform under the player counts as a push platform when it is taller than
            // 1, which is the same threshold as DestructablePlatform.IsForPush.
            if (WorldSpawner.Instance.GetPlatformsUnderPlayer(true)[0].PlatformHeight > 1f)
            {
                Player.OnDestroyPlatform -= CheckForFirstPushPlatform;

                OnFirstPushPlatform();
                StartCoroutine(StartDestroyFirstPushPlatform());
            }
        }

        private IEnumerator StartDestroyFirstPushPlatform()
        {
            // Waits the tutorial skip delay first, then checks every frame whether the player is
            // above a destructable centre.
            yield return WaitFor.GetWaitForSecond(TutorialManager.Instance.TutorialSkipDelay);

            while (!WorldSpawner.Instance.CheckIsPlayerAboveDestructableCenter())
            {
                yield return null;
            }

            OnAbovePushPlatform();
        }

        /// <summary>
        /// Any bonus id other than PushPlatform or NotDefined counts as a chest bonus, which hooks
        /// a one-time check for the first chest platform.
        /// </summary>
        private void CheckForBonusZone()
        {
            foreach (var bonusId in CurrentLevelData.AvailableBonusID)
            {
                if (bonusId != (int)SpecialZoneType.PushPlatform && bonusId != (int)SpecialZoneType.NotDefined)
                {
                    Player.OnDestroyPlatform += CheckForFirstBonusChest;
                    OnChangeLevelData -= CheckForBonusZone;
                    break;
                }
            }
        }

        private void CheckForFirstBonusChest()
        {
            var platform = WorldSpawner.Instance.GetPlatformsUnderPlayer(true)[0];
            if (platform.PlatformBonusType != SpecialZoneType.NotDefined && platform.PlatformBonusType != SpecialZoneType.PushPlatform)
            {
                Player.OnDestroyPlatform -= CheckForFirstBonusChest;
                OnFirstBonusChest();
                StartCoroutine(StartTakeFirstBonus());
            }
        }

        private IEnumerator StartTakeFirstBonus()
        {
            // Waits half a second, then checks every 0.05 seconds until the player is above the
            // centre.
            yield return WaitFor.GetWaitForSecond(.5f);

            while (!WorldSpawner.Instance.CheckIsPlayerAboveDestructableCenter())
            {
                yield return WaitFor.GetWaitForSecond(.05f);
            }

            OnAboveFirstBonusChest();
        }

        private void OnBonusPlatformReached()
        {
            // Play stops while the chest is opened, and OnOpenChestEnd resumes it.
            IsGameStarted = false;
        }

        private void OnOpenChestEnd()
        {
            IsGameStarted = true;
        }

        private void ChangeScoreMultiplier(int scoreMultiplier)
        {
            ScoreMultiplier = scoreMultiplier;
        }





        /// <summary>
        /// Bound to taps and to the tutorial event. Before the initial fade ends it does nothing.
        /// After that it drops its tap subscription, so only the first tap counts, and starts
        /// aiming unless a game is already running.
        /// </summary>
        private void StartGame()
        {
            if (isInitialFaderEnded)
            {
                InputReader.OnTapDown -= StartGame;
                if (!IsGameStarted)
                {
                    StartCoroutine(StartPlatformAim());
                }
            }
        }
        /// <summary>
        /// Only true has an effect. It resets time scale, combo canvas and additive multiplier,
        /// starts the music and raises OnGameStarted. ContinueGame reuses it.
        /// </summary>
        private void StartGame(bool force)
        {
            if (force)
            {
                IsGameStarted = true;
                SetGameTimeScale(1f);
                comboCanvas.SetActive(true);
                AdditiveScoreMultiplier = 1f;
                PlayBackgroundMusic();
                OnGameStarted();
            }
        }

        private IEnumerator StartPlatformAim()
        {
            // The start is held back until the player is above a destructable, checking every 0.1
            // seconds.
            while (!WorldSpawner.Instance.CheckIsPlayerAboveDestructable())
            {
                yield return WaitFor.GetWaitForSecond(0.1f);
            }
            StartGame(true);
        }

        private void OnInitialFaderEnded()
        {
            Fader.OnFadeOutEnded -= OnInitialFaderEnded;
            isInitialFaderEnded = true;
        }

        private void SetCurrentLevelData(int currentZone)
        {
            // A zone index without level data leaves CurrentLevelData unchanged and raises
            // nothing.
            if (DB.GameData.LevelData.ContainsKey(currentZone))
            {
                LevelData levelData = DB.GameData.GetLevelData(currentZone);

                // The zone type is overridden from the saved session zone, not the zone index
                // passed in; LevelData is a struct, so this writes into this copy only.
                if (PlayerDataManager.Instance.CheckBonusZone(Player.SessionData.currentZone))
                    levelData.ZoneType = ZoneTypeEnum.Bonus;
                else if (PlayerDataManager.Instance.CheckBossZone(Player.SessionData.currentZone))
                    levelData.ZoneType = ZoneTypeEnum.Boss;

                CurrentLevelData = levelData;
                // The tutorial zone checks run from here, so they see the new data.
                OnChangeLevelData();
            }
        }

        private void PlayBackgroundMusic()
        {
            var playlistVolume = MasterAudio.PlaylistMasterVolume;
            // Fades every playlist to the current playlist master volume before the music starts.
            MasterAudio.FadeAllPlaylistsToVolume(playlistVolume, 1f);
            AudioManager.Instance.PlayMusic(false);
        }

        private void GainPoints()
        {
            // For example, a combo of 3 with an additive multiplier of 2 adds 6. A product of 2.5
            // rounds to 2, because Math.Round uses banker's rounding by default.
            scoreCount += (int)Math.Round(ScoreMultiplier * AdditiveScoreMultiplier);
            OnGainPoints(scoreCount);
        }






        public void GameOver()
        {
            IsGameStarted = false;
            OnGameOver();
            // The combo canvas is hidden on the next broken heart, unless the game has been
            // continued by then.
            Drasarex.MB.UI.HeartView.OnHeartBroken += DisableComboCanvas;
        }

        private void ContinueGame()
        {
            // The game is restarted first, so IsGameStarted is already true when both continue
            // events are raised.
            StartGame(true);
            OnPreContinueGame();
            OnContinueGame();
        }

        private void DisableComboCanvas()
        {
            // Ignored while a game is running, such as after a continue. When it does act, it
            // drops its HeartView subscription.
            if (IsGameStarted) return;
            Drasarex.MB.UI.HeartView.OnHeartBroken -= DisableComboCanvas;
            ComboCanvas.SetActive(false);
        }

        private void PauseGame(bool value)
        {
            if (value) // Pause
            {
                IsGameStarted = false;
                IsPaused = true;
                // A pause freezes the global time scale. Resuming restores GameTimeScale rather
                // than 1, so a slowed game resumes slowed. Resuming also sets IsGameStarted to
                // true unconditionally.
                Time.timeScale = 0f;
                AudioManager.Instance.PausePlaylists(value);
            }
            else // UnPause
            {
                IsGameStarted = true;
                IsPaused = false;
                AudioManager.Instance.PausePlaylists(value);
                Time.timeScale = GameTimeScale;
            }
        }

        public void ToMainMenu()
        {
            // Time.timeScale is global and outlives the scene, so it is reset before loading the
            // menu.
            Instance.SetGameTimeScale(1f);
            Loader.Instance.LoadScene(Constant.MENU_SCENE);
        }

        private void OnWindowOpened()
        {
            // Only a running game is paused, so windows opened while play is stopped leave the
            // time scale alone.
            if (!IsGameStarted) return;
            PauseGame(true);
        }

        /// <summary>
        /// Pause will be calling from GUI button
        /// </summary>
        public void ToPauseWindow()
        {
            WindowManager.Instance.OpenPause();
        }

        private void ResumeGame()
        {
            PauseGame(false);
        }

        public void RestartGame()
        {
            SetGameTimeScale(1f);
            IsGameStarted = false;
            restartGame = true;
            // Destroying the object triggers OnDisable, which detaches the listeners and reloads
            // the active scene because restartGame is now set.
            Instance = null;
            Destroy(gameObject);
        }

        private void OnDestroyedPlatform(int destroyedPlatformsCount)
        {
            // Mirrors the total reported by the world spawner.
            CurrentDestroyedPlatforms = destroyedPlatformsCount;
        }

        #region TimeScale
        public void SetGameTimeScale(float newScale)
        {
            // Stops any blend in progress, so it cannot overwrite the new scale on a later frame.
            if (timeScaleCoroutine != null)
            {
                StopCoroutine(timeScaleCoroutine);
                timeScaleCoroutine = null;
            }

            GameTimeScale = newScale;
            Time.timeScale = GameTimeScale;
        }

        public void ChangeTimeScale(float newScale, float changeScaleTime = 0f, System.Action OnScaleEnd = null)
        {
            if (timeScaleCoroutine != null) StopCoroutine(timeScaleCoroutine);

            // With a change time of 0 the coroutine has no yield, so the scale, GameTimeScale and
            // OnScaleEnd are all applied before this call returns.
            timeScaleCoroutine = StartCoroutine(StartChangeScale(newScale, changeScaleTime, OnScaleEnd));
        }

        private IEnumerator StartChangeScale(float newScale, float scaleTime = 0f, System.Action OnScaleEnd = null)
        {
            if (scaleTime > 0)
            {
                float timeLeft = scaleTime;
                float startTimeScale = GameTimeScale;
                while (timeLeft > 0f)
                {
                    // A pause holds the blend where it is, so the zero time scale stays until resume.
                    if (IsPaused) { yield return null; continue; }
                    // Uses unscaled time because the scale being changed would otherwise slow the
                    // blend itself. For example, blending from 1 to 0.2 over 0.5 seconds gives 0.6
                    // after 0.25 real seconds.
                    timeLeft -= Time.unscaledDeltaTime;
                    Time.timeScale = Mathf.Lerp(startTimeScale, newScale, Mathf.Clamp01(1f - (timeLeft / scaleTime)));
                    yield return null;
                }
            }

            Time.timeScale = newScale;
            // GameTimeScale is only updated at the end of the blend, so a pause and resume in the
            // middle restores the starting scale until the next frame of the blend.
            GameTimeScale = newScale;
            OnScaleEnd?.Invoke();
        }
        #endregion

        #region MultiplierBonus

        public void DoubleScoreGain()
        {
            // A new bonus cancels the running one, so its duration starts again. The stopped
            // coroutine never reaches its reset to 1, and the new one sets the multiplier again.
            if (multiplyScoreCoroutine != null) StopCoroutine(multiplyScoreCoroutine);
            multiplyScoreCoroutine = StartCoroutine(StartMultiplyScore());
        }

        private IEnumerator StartMultiplyScore()
        {
            float multiplier = DB.GameData.GetBonusData(SpecialZoneType.MultiplierZone).BonusValue;
            int bonusLevel = PlayerDataManager.Instance.GetBonusUpgradeLevel(SpecialZoneType.MultiplierZone);
            // The duration is looked up by the player's upgrade level for the multiplier bonus.
            // WaitForSeconds uses scaled time, so slow motion lengthens the bonus and a pause
            // holds it.
            float multiplierDuration = DB.GameData.GetBonusData(SpecialZoneType.MultiplierZone).BonusTime[bonusLevel];

            AdditiveScoreMultiplier = multiplier;
            OnAdditionalScoreChange(AdditiveScoreMultiplier);

            CounterManager.Instance.StartCounter(SpecialZoneType.MultiplierZone, multiplierDuration);
            yield return new WaitForSeconds(multiplierDuration);

            AdditiveScoreMultiplier = 1f;
            OnAdditionalScoreChange(AdditiveScoreMultiplier);
        }
        #endregion

        #region TESTING
        public void SetNextZoneIndex(int zoneIndex)
        {
            // Bypasses the random choice. Like the setter, it raises OnNextZoneChanged only when
            // the index changes.
            NextZoneIndex = zoneIndex;
        }
        #endregion
    }
}
