/*
 * Victory popup that pauses the game, grants the reward for the highest completed level, counts
 * the amount up, and only then lets the player continue; closing it restores the normal time
 * scale.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using Google2u;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class VictoryWindow : UIElementWithCounter
    {
        [SerializeField] private Image           rewardIcon;
        [SerializeField] private TweenScale      tapToContinueTween;
        [SerializeField] private Button          continueButton;

        /// <summary>
        /// Empty, so the window is not opened by GameManager.OnGameStarted as the base class would
        /// do.
        /// </summary>
        protected  override void OnEnable()
        {
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected override void Activate()
        {
            base.Activate();
            Init();
        }

        protected override void Deactivate()
        {
            base.Deactivate();
            GameManager.Instance.SetGameTimeScale(1f);
        }

        private void Init()
        {
            GameManager.Instance.SetGameTimeScale(0f);

            var difData =
                Data.DB.GameData.GetDifficultyData(PlayerDataManager.Instance.MaxCompletedLevel);

            PlayerDataManager.Instance.IncreaseResource((ResourceType) difData.DifficultyReward.RewardType, difData.DifficultyReward.Value);
            
            continueButton.interactable = false;
            tapToContinueTween.ResetToBeginning();
            
            rewardIcon.sprite = UIManager.Instance.GetResourceIcon((ResourceType) difData.DifficultyReward.RewardType);

            // The count-up advances once per frame rather than by scaled time, so it still runs
            // while the time scale is 0. When it ends, the tap-to-continue tween plays and its
            // finish enables the button.
            UpdateCounter(difData.DifficultyReward.Value, false, () =>
            {
                // Clearing drops finish handlers left over from an earlier opening.
                tapToContinueTween.onFinished.Clear();
                EventDelegate enableButtonDelegate = new EventDelegate(() =>
                {
                    continueButton.interactable = true;
                });
                tapToContinueTween.SetOnFinished(enableButtonDelegate);
                tapToContinueTween.PlayForward();
                
            });
        }

        public void CloseVictoryWindow()
        {
            Deactivate();
        }
    }
}
