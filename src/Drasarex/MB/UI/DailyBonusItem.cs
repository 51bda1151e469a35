/*
 * Shows one day slot of the daily bonus calendar and lets the player claim it. Init reads the
 * shared DailyBonusData from PlayerDataManager, fills in the day label and reward, and sets the
 * button, fader, checkmark, glow and cooldown. It does this by comparing the slot's day with the
 * current day and the taken day. TakeBonus claims the reward and raises the static OnTakeBonus,
 * which DailyWindow hooks to each slot's Init so every slot redraws.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Drasarex.MB.Data;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
	public class DailyBonusItem : MonoBehaviour
	{
		public static event Action OnTakeBonus = () => { };
		[SerializeField]
		private int day;
		[SerializeField]
		private TextMeshProUGUI dayCountText;
		[SerializeField]
		private Image bonusImage;
		[SerializeField]
		private GameObject glowImg;
		[SerializeField]
		private GameObject faderImg;
		[SerializeField]
		private GameObject checkmarkImg;
		[SerializeField]
		private GameObject cooldownImg;
		[SerializeField]
		private TextMeshProUGUI resourceCountText;
		[SerializeField]
		private Button takeBonusBtn;

		private DailyBonusData dailyBonusData;

		public void Init()
		{
			// Each call removes this slot from OnTakeBonus. After a claim redraws the slots, they
			// stay unsubscribed until DailyWindow subscribes them again.
			OnTakeBonus -= Init;
			dailyBonusData = PlayerDataManager.Instance.DailyBonusData;
			Reward reward = dailyBonusData.DailyRewards[day];
			// The current day reads as the localized "today" text; other days use the localized
			// day format with the day number filled in.
			dayCountText.text = day == dailyBonusData.CurrentDay ? DB.Localize(Google2u.LocalizationData.rowIds.ID_TODAY) : String.Format(DB.Localize(Google2u.LocalizationData.rowIds.ID_DAY_X), day.ToString());
			Sprite resourceSprite = null;
			// Skin and track rewards show the name of the asset whose id equals reward.Value.
			// Other reward types are cast to ResourceType and show their amount.
			switch (reward.RewardType)
			{
				case RewardType.Skin:
					resourceCountText.text = AssetBundlesManager.Instance.SkinsAsset.skinData.FirstOrDefault(skin => skin.id == reward.Value).name;
					break;
				case RewardType.Track:
					resourceCountText.text = AssetBundlesManager.Instance.TracksAsset.trackData.FirstOrDefault(track => track.id == reward.Value).name;
					break;
				default:
					resourceSprite = UIManager.Instance.GetResourceIcon((ResourceType)reward.RewardType);
					resourceCountText.text = reward.Value.ToString();
					break;
			}
			bonusImage.sprite = UIManager.Instance.GetDailyBonusItemSprite(reward.RewardType);
			// Example with CurrentDay 3: slot 3 is claimable and glows until IsRewardTaken. Slots
			// above 3 are faded, slots below 3 get checkmarks, and so does the TakenBonusDay slot.
			// After a claim, the cooldown shows on the slot one day past TakenBonusDay.
			takeBonusBtn.interactable = (day == dailyBonusData.CurrentDay) && !dailyBonusData.IsRewardTaken;
			faderImg.SetActive(day > dailyBonusData.CurrentDay);
			checkmarkImg.SetActive((day == dailyBonusData.TakenBonusDay) || (day < dailyBonusData.CurrentDay));
			glowImg.SetActive((day == dailyBonusData.CurrentDay) && !dailyBonusData.IsRewardTaken);
			cooldownImg.SetActive((dailyBonusData.IsRewardTaken) && ((day - dailyBonusData.TakenBonusDay) == 1));
		}

		public void TakeBonus()
		{
			// A claim goes through only when CurrentDay is exactly one past TakenBonusDay, for
			// example taken 2 and current 3.
			if ((dailyBonusData.CurrentDay - dailyBonusData.TakenBonusDay) == 1)
			{
				takeBonusBtn.interactable = false;
				dailyBonusData.TakeBonus();
				Debug.LogFormat("Daily Bonus taken: {0} - {1}", dailyBonusData.DailyRewards[day].RewardType.ToString(), dailyBonusData.DailyRewards[day].Value);
				OnTakeBonus.Invoke();
			}
		}
	}
}
