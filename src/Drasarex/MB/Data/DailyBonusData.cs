using System;
using System.Collections.Generic;
using FullSerializer;

namespace Drasarex.MB.Data
{
	/// <summary>
	/// Daily login bonus state, saved with the player data; today's reward counts as taken once
	/// TakenBonusDay has caught up with CurrentDay.
	/// </summary>
	[fsObject]
	public class DailyBonusData
	{
		[fsProperty]
		public int CurrentDay;
		[fsProperty]
		public int TakenBonusDay;
		[fsProperty]
		public Dictionary<int, Reward> DailyRewards;
		[fsProperty]
		public DateTime AvailableTime = DateTime.MinValue;

		public bool IsRewardTaken => TakenBonusDay == CurrentDay;

		/// <summary>
		/// Defaults to a non-null handler so raising the event never needs a null check.
		/// </summary>
		public event Action OnBonusTake = () => { };
		public event Action OnSetAvailableTime = () => { };

		public void TakeBonus()
		{
			TakenBonusDay = CurrentDay;
			OnBonusTake();
		}

		/// <summary>
		/// Same 120-second cooldown from the current clock time as DailyQuestData.
		/// </summary>
		public void SetAvailableTime()
		{
			AvailableTime = Clock.CurrentTime.AddSeconds(120);
			OnSetAvailableTime();
		}
	}
}
