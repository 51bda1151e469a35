/*
 * Player save state. Every field is marked for FullSerializer, so Serializer can write it to JSON
 * and read it back.
 */
using System;
using System.Collections.Generic;
using Drasarex.MB.Core;
using FullSerializer;
using UnityEngine;

namespace Drasarex.MB.Data
{

	[fsObject]
	public class PlayerData
	{
		[fsProperty]
		public bool IsSkinDailyBonusTaken;
		[fsProperty]
		public bool IsTrackDailyBonusTaken;
		[fsProperty]
        public bool IsTutorial;
		[fsProperty]
		public int CurrentQuestIndex;
		[fsProperty]
		public DateTime questRefreshTime;
        [fsProperty]
        public SettingsData SettingsPreset;
		[fsProperty]
		public ScoreData ScoreData;
		[fsProperty]
		public LanguageEnum GameLanguage;
		/// <summary>
		/// The amount held for each resource type. Types absent from the dictionary have no entry
		/// at all.
		/// </summary>
		[fsProperty]
		public Dictionary<ResourceType, int> resources;
		[fsProperty]
		public BossMechanicsEnum BossMechanics;
		[fsProperty]
		public AuthenticationUserData currentUserData;
		[fsProperty]
		public int MaxCompletedLevel;
		[fsProperty]
		public int MaxLevelZoneReached;
		[fsProperty]
		public BonusUpgradeData bonusUpgradeData;
		[fsProperty]
		public DailyBonusData dailyBonusData;
		/// <summary>
		/// The quest's questProgress is marked for FullSerializer, so progress survives saving.
		/// Because it is restored as a field, loading doesn't run the QuestProgress setter or its
		/// completion event.
		/// </summary>
		[fsProperty]
		public DailyQuestData dailyQuestData;
		[fsProperty]
		public int SelectedSkinID;
		[fsProperty]
		public List<int> BoughtSkinsID;
		[fsProperty]
		public int SelectedTrackID;
		[fsProperty]
		public List<int> BoughtTracksID;
		/// <summary>
		/// A timestamp stored alongside the save data.
		/// </summary>
		[fsProperty]
		public DateTime versionTimeStamp;
	}
}
