/*
 * Button that requests resource doubling: a click raises the static OnDoubleResourceBtnClick, and
 * EndGameScreen's video result events switch it off after success or back on after failure.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

namespace Drasarex.MB.UI
{
    public class DoubleResourceBtn : UIElement
    {
        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public static event System.Action OnDoubleResourceBtnClick = () => { };

        [SerializeField]
        private Button doubleResourceBtn = null;
        [SerializeField]
        private Image glowImage = null;
        protected override void OnEnable()
        {
            EndGameScreen.OnVideoWatchFailed += ResetBtn;
            EndGameScreen.OnVideoWatchSuccess += AdWatched;
        }

        protected override void OnDisable()
        {
            EndGameScreen.OnVideoWatchFailed -= ResetBtn;
            EndGameScreen.OnVideoWatchSuccess -= AdWatched;
        }

        protected override void Awake()
        {
            // Listener is added once in Awake, not on enable, so re-enabling does not stack
            // clicks.
            doubleResourceBtn.onClick.AddListener(Clicked);
        }

        protected override void Activate()
        {
            base.Activate();
            glowImage.enabled = true;
            doubleResourceBtn.interactable = true;
        }

        protected override void Deactivate()
        {
            base.Deactivate();

        }

        private void Clicked() {
            OnDoubleResourceBtnClick();
        }

        private void AdWatched() {
            // After a watched video the button stays dead until Activate or a failed-video reset
            // turns it back on.
            glowImage.enabled = false;
            doubleResourceBtn.interactable = false;
        }

        private void ResetBtn() {
            glowImage.enabled = true;
            doubleResourceBtn.interactable = true;
        }
    }
}
