/*
 * Holds every parsed configuration table and answers lookups for the game. DB builds it around its
 * own static collections, so this object and DB share the same dictionaries and list. Missing keys
 * in the lookups mostly log and return defaults instead of throwing. GetDailyBonus picks a random
 * nonzero reward for a day, and the quest getters return the shared quest instances themselves.
 */
using System.Collections.Generic;
using System.Linq;
using Drasarex.MB.Core;
using UnityEngine;

namespace Drasarex.MB.Data
{
	public class GameData
	{
		public RetryWindowData RetryWindowData;
        public PlayerInitData PlayerInitData;
        public LevelDifficultyData LevelDifficultyData;
        public DodgingPushData DodgingPushData; 
		public BossData BossData;

		public Dictionary<int, LevelData> LevelData = new Dictionary<int, LevelData>();
		public Dictionary<SpecialZoneType, BonusData> BonusData = new Dictionary<SpecialZoneType, BonusData>();
        public Dictionary<int, DifficultyData> DifficultyData = new Dictionary<int, DifficultyData>();
        public Dictionary<int, List<Reward>> DailyBonusData = new Dictionary<int, List<Reward>>();
		public List<DailyQuestData> DailyQuestData = new List<DailyQuestData>();

        /// <summary>
        /// For a zone with no entry, this logs and returns a default struct: zero numbers, null
        /// lists and default colors.
        /// </summary>
        public LevelData GetLevelData(int zone)
		{
			LevelData result = new LevelData();
			if (LevelData.ContainsKey(zone))
			{
				result = LevelData[zone];
			}
			else
			{
				Debug.LogFormat("ERROR. Level data doesn`t contain the key: {0}", zone);
			}
			return result;
		}

		/// <summary>
		/// For a type with no entry, this logs and returns a default struct with null lists.
		/// </summary>
		public BonusData GetBonusData(SpecialZoneType type)
		{
			BonusData result = new BonusData();
			if (BonusData.ContainsKey(type))
			{
				result = BonusData[type];
			}
			else
			{
				Debug.LogFormat("ERROR. Bonus data doesn`t contain the key: {0}", type);
			}
			return result;
		}

		/// <summary>
		/// Indices above the entry count are clamped to the key equal to that count. For example,
		/// with keys 1 to 5, index 7 returns key 5's entry, while index 0 logs and returns an empty
		/// DifficultyData with a null reward.
		/// </summary>
		public DifficultyData GetDifficultyData(int index)
		{
			DifficultyData result = new DifficultyData();
			if (DifficultyData.ContainsKey(index))
			{
				result = DifficultyData[index];
			}
			else if(index > DifficultyData.Count)
			{
				result = DifficultyData[DifficultyData.Count];
			}
			else
			{
				Debug.LogFormat("ERROR. Difficulty data doesn`t contain the key: {0}", index);
			}
			return result;
		}

		/// <summary>
		/// Returns null for an unknown day, and rewards with a Value of 0 are never picked. On day
		/// 5, an untaken skin is given first. Otherwise the pick is random, leaving out skins and,
		/// once a track has been taken, tracks too. For example, day 5 with the skin taken and the
		/// track not, and nonzero crystals and track, picks one of those two.
		/// </summary>
		public Reward GetDailyBonus(int day)
		{
			Reward result = null;
			if(DailyBonusData.ContainsKey(day))
			{
				List<Reward> rewardList = DailyBonusData[day].Where(r => r.Value != 0).ToList();
				int rewardListCount = rewardList.Count;
				int randomReward = 0;
				switch (day)
				{
					case 5:
						{
							if (!PlayerDataManager.Instance.IsSkinDailyBonusTaken)
							{
								result = rewardList.FirstOrDefault(r => r.RewardType == RewardType.Skin);
							}
							else
							{
								List<Reward> filteredRewards = new List<Reward>();

								if (!PlayerDataManager.Instance.IsTrackDailyBonusTaken)
								{
									filteredRewards = rewardList.Where(r => r.RewardType != RewardType.Skin).ToList(); 
								}
								else
								{
									filteredRewards = rewardList.Where(r => r.RewardType != RewardType.Skin && r.RewardType != RewardType.Track).ToList();
								}

								rewardListCount = filteredRewards.Count;
								// Random.Range with int arguments excludes the upper bound, so the
								// index stays within 0 to count − 1.
								randomReward = Random.Range(0, rewardListCount);
								result = filteredRewards[randomReward];
							}
						}
						break;
					default:
						{
							randomReward = Random.Range(0, rewardListCount);
							result = rewardList[randomReward];
						}
						break;
				}

			}
			return result;
		}

		public DailyQuestData GetRandomDailyQuestData()
		{
			// Picks a uniform index in [0, Count) and returns the shared instance, so any progress
			// made on it is visible to every holder of this list.
			int rnd = Random.Range(0, DailyQuestData.Count);
			return DailyQuestData[rnd];
		}

		public DailyQuestData GetDailyQuestData(int index)
		{
			return DailyQuestData[index];
		}
	}
}
