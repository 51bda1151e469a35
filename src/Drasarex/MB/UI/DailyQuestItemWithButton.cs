/*
 * Extends the daily quest row with the reward value and icon, a take-reward button and a countdown
 * to the quest refresh. Init redraws everything from PlayerDataManager's DailyQuestData.
 * OnTakeReward claims the reward through that data and then starts the countdown, which runs only
 * once the reward is taken.
 */
using Google2u;
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
	public class DailyQuestItemWithButton : DailyQuestItem
	{
		[SerializeField]
		private TextMeshProUGUI questRewardValueText;
		[SerializeField]
		private TextMeshProUGUI takeRewardBtnText;
		[SerializeField]
		private GameObject rewardHolder;
		[SerializeField]
		private Image questRewardValueIcon;
		[SerializeField]
		private Button takeRewardBtn;
		[SerializeField]
		private ReverseTextTimer questRefreshTimer;

		/// <summary>
		/// Repeats the base Init steps instead of calling it, then adds the reward parts.
		/// </summary>
		public override void Init()
		{
			currentDailyQuestData = PlayerDataManager.Instance.DailyQuestData;
			// This text is set again in the reward switch below; for skin and track rewards it is
			// replaced by a fixed label.
			questRewardValueText.text = TextFormater.NumberFormat(currentDailyQuestData.Reward.Value, 0);
			questDescriptionText.text = String.Format(DB.Localize(currentDailyQuestData.Description), currentDailyQuestData.QuestTarget);
			int questProgress = (currentDailyQuestData.IsCompleted) ? currentDailyQuestData.QuestTarget : currentDailyQuestData.QuestProgress;

			questProgressText.text = String.Format(DB.Localize(currentDailyQuestData.QuestProgressTitle), questProgress, currentDailyQuestData.QuestTarget);
			FillProgress();

			Sprite resourceSprite = null;
			// Skin and track rewards hide the icon; other reward types are cast to ResourceType to
			// fetch their icon.
			switch (currentDailyQuestData.Reward.RewardType)
			{
				case RewardType.Skin:
					questRewardValueIcon.gameObject.SetActive(false);
					questRewardValueText.text = "Skin Name";
					break;

				case RewardType.Track:
					questRewardValueIcon.gameObject.SetActive(false);
					questRewardValueText.text = "Track Name";
					break;

				default:
					questRewardValueIcon.gameObject.SetActive(true);
					resourceSprite = UIManager.Instance.GetResourceIcon((ResourceType)currentDailyQuestData.Reward.RewardType);
					questRewardValueText.text = TextFormater.NumberFormat(currentDailyQuestData.Reward.Value, 0);
					break;
			}

			// The button works only for a completed quest whose reward is unclaimed, and the
			// reward holder hides once it is claimed. The label switches between the get-reward
			// and reward texts according to completion.
			takeRewardBtn.interactable = (currentDailyQuestData.IsCompleted && !currentDailyQuestData.IsRewardTaken);
			rewardHolder.SetActive(!currentDailyQuestData.IsRewardTaken);
			takeRewardBtnText.text = currentDailyQuestData.IsCompleted ? DB.Localize(LocalizationData.rowIds.ID_GET_REWARD) : DB.Localize(LocalizationData.rowIds.ID_REWARD);
			InitTimer();
			// The sprite is assigned after the switch; for skin and track rewards it is null while
			// the icon object is hidden.
			questRewardValueIcon.sprite = resourceSprite;
		}

		public void OnTakeReward()
		{
			// Disables the button and hides the reward before TakeReward runs. InitTimer then
			// starts the countdown if the data now reports the reward as taken.
			if (!currentDailyQuestData.IsRewardTaken)
			{
				takeRewardBtn.interactable = false;
				rewardHolder.SetActive(false);
				currentDailyQuestData.TakeReward();
				InitTimer();
			}
		}

		/// <summary>
		/// The countdown targets AvailableTime; while the reward is untaken the timer is left as it
		/// was.
		/// </summary>
		private void InitTimer()
		{
			if (currentDailyQuestData.IsRewardTaken)
			{
				questRefreshTimer.Init(currentDailyQuestData.AvailableTime);
			}
		}
	}
}
