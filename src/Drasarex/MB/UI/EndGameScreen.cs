/*
 * Builds the end-of-run screen and its buttons. It opens either directly when
 * GameOver.OnGameOverTextGone fires, or, after a bonus chest has opened, when
 * ChestController.OnChestRhythmFly fires, which goes through a delay and a fade in whose callback
 * fills the screen before fading out. Filling reads the session's health, score and rhythm earned
 * from GameManager and PlayerDataManager. The double-resource button plays a rewarded video, and
 * its success event doubles the shown rhythm and credits it; once that has happened, the three
 * navigation buttons skip the interstitial ad.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using Google2u;

using Drasarex.MB.Core;
using Drasarex.MB.Data;

namespace Drasarex.MB.UI
{
    public class EndGameScreen : UIElementWithCounter
    {
        /// <summary>
        /// Static events start with empty handlers, so they can be raised without null checks;
        /// OnVideoWatchSuccess and OnVideoWatchFailed are also passed as the video callbacks.
        /// </summary>
        public static event System.Action OnRestartClick = () => { };
        public static event System.Action OnVideoWatchFailed = () => { };
        public static event System.Action OnVideoWatchSuccess = () => { };
        public static event System.Action OnTutorialEndScreenActivated = () => { };



        [SerializeField]
        private TextMeshProUGUI scoreCountText = null;
        [SerializeField]
        private TextMeshProUGUI progressText = null;
        [SerializeField]
        private TextMeshProUGUI levelCountText = null;
        [SerializeField]
        private GameObject completedLevelHolder = null;


        [SerializeField]
        private TextMeshProUGUI resourceMultiplierText = null;
        [SerializeField]
        private GameObject doubleResourceActivatedText = null;


        [SerializeField]
        private Fader fader = null;

        [SerializeField]
        private Color multipliedResourceCountColor;
        [SerializeField]
        private Color defaultResourceCountColor;
        [SerializeField]
        private Color defaultMultiplierColor;


        [Space]
        [SerializeField]
        private Button playBtn = null;
        [SerializeField]
        private Button upgradesBtn = null;
        [SerializeField]
        private Button homeBtn = null;
        [SerializeField]
        private float endGameScreenDelay = 1f;

        /// <summary>
        /// Set only by DoubleResources; while true the navigation buttons show no interstitial.
        /// </summary>
        private bool resourcesDoubled = false;

        protected override void OnEnable()
        {
             DoubleResourceBtn.OnDoubleResourceBtnClick += OnDoubleResourceClick;
             // OnGameOverTextGone carries no argument, so this binds the parameterless overload
             // that fills the screen at once.
             GameOver.OnGameOverTextGone += OpenEndGameScreen;
            PlayerAnimationHandler.OnChestOpenEnd += BonusChestOpened;
            GameManager.OnContinueGame += HideEndGameScreen;
            OnVideoWatchSuccess += DoubleResources;
        }

        protected override void Activate() {
            base.Activate();
            resourceMultiplierText.color = defaultMultiplierColor;
            counterText.color = defaultResourceCountColor;
            resourceMultiplierText.color = defaultMultiplierColor;
            doubleResourceActivatedText.SetActive(false);
            
            // A run counts as failed when health reached zero or below.
            var isFailed = GameManager.Instance.Player.SessionData.currentHealth <= 0;
            progressText.text = isFailed ? DB.Localize(LocalizationData.rowIds.ID_FAILED) : DB.Localize(LocalizationData.rowIds.ID_COMPLETED);
            if (PlayerDataManager.Instance.IsTutorial)
            {
                completedLevelHolder.SetActive(false);
                if (!isFailed)
                {
                    OnTutorialEndScreenActivated();
                }
            }
            else
            {
                completedLevelHolder.SetActive(true);
                // With MaxCompletedLevel 5, a failed run shows "5" and a completed one "4".
                levelCountText.text = isFailed ? PlayerDataManager.Instance.MaxCompletedLevel.ToString() : (PlayerDataManager.Instance.MaxCompletedLevel-1).ToString();
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            DoubleResourceBtn.OnDoubleResourceBtnClick -= OnDoubleResourceClick;
            GameOver.OnGameOverTextGone -= OpenEndGameScreen;
            PlayerAnimationHandler.OnChestOpenEnd -= BonusChestOpened;
            // Also removes the chest handler in case a chest opened but its rhythm never flew
            // before this was disabled.
            ChestController.OnChestRhythmFly -= OpenEndGameScreen;
            GameManager.OnContinueGame -= HideEndGameScreen;
            OnVideoWatchSuccess -= DoubleResources;
        }


        private void Start()
        {
            playBtn.onClick.AddListener(OnPlayClick);
            homeBtn.onClick.AddListener(OnHomeClick);
            upgradesBtn.onClick.AddListener(OnUpgradesClick);

            resourcesDoubled = false;
        }

        private void HideEndGameScreen() {
            rootHolder.SetActive(false);
        }

        private void BonusChestOpened() {
            // Subscribes a one-shot handler: the ResourceObject overload removes itself on first
            // call, so each chest opening opens the screen once.
            ChestController.OnChestRhythmFly += OpenEndGameScreen;
        }

        private void OpenEndGameScreen(ResourceObject obj) {
            ChestController.OnChestRhythmFly -= OpenEndGameScreen;
            StartCoroutine(StartOpenEndGameScreen());
        }

        private IEnumerator StartOpenEndGameScreen() {

            // Waits endGameScreenDelay seconds, then fills the screen while the fader is fully in
            // and fades back out.
            yield return WaitFor.GetWaitForSecond(endGameScreenDelay);
            fader.FadeInOut(true, 1f, () => {
                OpenEndGameScreen();
                fader.FadeInOut(false);
             });
        }
        private void OpenEndGameScreen()
        {
            // Nothing is shown while a game is still running.
            if (GameManager.Instance.IsGameStarted) { }
            else
            {
                var sessionData = GameManager.Instance.Player.SessionData;
                
                if (PlayerDataManager.Instance.ScoreData.lastScore > PlayerDataManager.Instance.ScoreData.highScore) {
                    PlayerDataManager.Instance.SetHighScore();
                }
                // Fades all music playlists to silence over one second.
                MasterAudio.FadeAllPlaylistsToVolume(0f, 1f);
                scoreCountText.text = TextFormater.NumberFormat(PlayerDataManager.Instance.ScoreData.lastScore);

                Activate();

                // Positive amounts are animated by the counter; zero or negative is written as is.
                if (sessionData.rhythmEarned > 0)
                    UpdateCounter(sessionData.rhythmEarned);
                else
                    counterText.text = sessionData.rhythmEarned.ToString();
            }
        }


        private void OnDoubleResourceClick() {
            // The event delegates are read now, so the video callbacks reach the subscribers
            // present at this moment.
            AdvertisementManager.Instance.PlayVideo(OnVideoWatchSuccess, OnVideoWatchFailed);
        }

        private void DoubleResources() {
            // Unsubscribing makes further clicks do nothing for this screen until it is
            // re-enabled.
            DoubleResourceBtn.OnDoubleResourceBtnClick -= OnDoubleResourceClick;
            var rhythmEarned = GameManager.Instance.Player.SessionData.rhythmEarned;
            if (rhythmEarned > 0)
                UpdateCounter(rhythmEarned*2, false, () => {
                    counterText.color = multipliedResourceCountColor;
                });

            resourceMultiplierText.color = defaultResourceCountColor;
            // Credits one more rhythmEarned of Rhythm; with 30 earned, 30 is added and the counter
            // shows 60.
            PlayerDataManager.Instance.IncreaseResource(ResourceType.Rhythm, rhythmEarned);


            doubleResourceActivatedText.SetActive(true);
            resourcesDoubled = true;
        }

        private void OnPlayClick()
        {
            OnRestartClick();

            if(!resourcesDoubled)
                AdvertisementManager.Instance.ShowInter();
        }

        private void OnUpgradesClick()
        {
            WindowManager.Instance.OpenBonusUpgrade();
            if (!resourcesDoubled)
                AdvertisementManager.Instance.ShowInter();
        }

        private void OnHomeClick()
        {
            GameManager.Instance.ToMainMenu();
            if (!resourcesDoubled)
                AdvertisementManager.Instance.ShowInter();
        }
    }
}
