/*
 * Tracks one daily quest's progress toward QuestTarget, raises OnQuestComplete when progress
 * reaches the target, and raises OnTakeQuestReward when the reward is claimed. The progress field
 * is marked for FullSerializer.
 */
using Drasarex.MB.Core;
using FullSerializer;
using Google2u;
using UnityEngine;

namespace Drasarex.MB.Data
{
	[System.Serializable]
	public class DailyQuestData
	{
		public bool IsCompleted { get; private set; }
		public bool IsRewardTaken { get; private set; }

		[fsProperty]
		private int questProgress = 0;
		public int QuestProgress
		{
			get
			{
				return questProgress;
			}
			private set
			{
				questProgress = value;
				// Uses equality, so completion fires only when progress lands exactly on the
				// target. For example, with a target of 3, the step from 2 to 3 completes the
				// quest, but 3 to 4 fires nothing.
				if(questProgress == QuestTarget)
				{
					IsCompleted = true;
					OnQuestComplete();
				}
			}
		}

		public int QuestTarget;
		public Reward Reward;
		public string Description;
		public string QuestProgressTitle;
		public event System.Action OnQuestComplete = () => { Debug.Log("Quest complete");};
		public event System.Action OnTakeQuestReward = () => { };

		public System.DateTime AvailableTime = System.DateTime.MinValue;

		public QuestType QuestType = QuestType.NotDefined;


		public void IncreaseQuestProgress()
		{
			QuestProgress++;
		}

		public void IncreaseQuestProgress(SpecialZoneType zoneType)
		{
			// Counts only when the zone's numeric value equals QuestTarget, the same number the
			// progress must reach.
			if((int)zoneType == QuestTarget)
			{
				QuestProgress++;
			}
		}

		public void TakeReward()
		{
			IsRewardTaken = true;
			OnTakeQuestReward();
		}

		public void SetAvailableTime()
		{
			SetAvailableTime(120);
		}

		public void SetAvailableTime(float seconds)
		{
			// The quest becomes available the given number of seconds after Clock.CurrentTime. The
			// overload with no argument uses 120 seconds.
			AvailableTime = Clock.CurrentTime.AddSeconds(seconds);
		}
	}
}
