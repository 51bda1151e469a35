/*
 * A window holding the daily quest row, the daily bonus slots and the bonus refresh countdown.
 * Activate initializes all of them. While the window is enabled, it redraws the quest on
 * OnChangeDailyQuest and the slots on OnChangeDailyBonus. It also restarts the countdown whenever
 * DailyBonusData sets a new available time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Drasarex.MB.Data;
using Drasarex.MB.Core;
using Google2u;
using System.Collections.Generic;

namespace Drasarex.MB.UI
{
	public class DailyWindow : Window
	{
		[SerializeField]
		private DailyQuestItemWithButton dailyQuestItem;
		[SerializeField]
		private List<DailyBonusItem> dailyBonusItems = new List<DailyBonusItem>();
		[SerializeField]
		private ReverseTextTimer bonusRefreshTimer;

		/// <summary>
		/// Read through PlayerDataManager on each use, so a replaced DailyBonusData object is
		/// picked up.
		/// </summary>
		private DailyBonusData dailyBonusData => PlayerDataManager.Instance.DailyBonusData;

		public override void Init()
		{
			base.Init();
		}

		public override void Activate()
		{
			base.Activate();
			dailyQuestItem.Init();
			InitDailyBonusItems();
		}

		private void OnEnable()
		{
			PlayerDataManager.OnChangeDailyQuest += dailyQuestItem.Init;
			PlayerDataManager.OnChangeDailyBonus += InitDailyBonusItems;
		}

		private void OnDisable()
		{
			PlayerDataManager.OnChangeDailyQuest -= dailyQuestItem.Init;
			PlayerDataManager.OnChangeDailyBonus -= InitDailyBonusItems;
			dailyBonusData.OnSetAvailableTime -= InitTimer;
			// Unhooks every slot from the static OnTakeBonus, so the slots of a disabled window
			// are not redrawn.
			foreach (DailyBonusItem item in dailyBonusItems)
			{
				DailyBonusItem.OnTakeBonus -= item.Init;
			}
		}

		private void InitDailyBonusItems()
		{
			// Removing before adding keeps one subscription however often this runs.
			dailyBonusData.OnSetAvailableTime -= InitTimer;
			dailyBonusData.OnSetAvailableTime += InitTimer;
			InitTimer();
			// Each slot draws first and is then hooked to OnTakeBonus, so a claim in any slot
			// redraws all of them.
			foreach (DailyBonusItem item in dailyBonusItems)
			{
				item.Init();
				DailyBonusItem.OnTakeBonus -= item.Init;
				DailyBonusItem.OnTakeBonus += item.Init;
			}
		}

		private void InitTimer()
		{
			// The countdown starts only after today's bonus is claimed.
			if (dailyBonusData.IsRewardTaken)
			{
				bonusRefreshTimer.Init(dailyBonusData.AvailableTime);
			}
		}
	}
}
