/*
 * Loads the game's configuration tables from sheet components on the scene's DB object into static
 * collections, then wraps them in one GameData object that the rest of the game reads. Init runs
 * lazily, from Awake or from the first GameData read. It finds the DB object, keeps it across
 * scene loads, parses every table and only then builds GameData, which holds references to those
 * same collections. Before each scene preload, the level set in GameData is switched between the
 * normal and tutorial dictionaries. Unity quit and pause callbacks are relayed through static
 * events, and Localize looks strings up in the localization sheet.
 */
using System;
using System.Collections.Generic;
using Drasarex.MB.Core;
using Google2u;
using UnityEngine;

namespace Drasarex.MB.Data
{
	/// <summary>
	/// All state is static and shared by every instance. Init works with whichever DB
	/// FindObjectOfType returns, and every sheet component must sit on that same GameObject for
	/// GetData to find it.
	/// </summary>
	public class DB : MonoBehaviour
	{
		/// <summary>
		/// The scene instance found by Init. GetData reads every table component from it.
		/// </summary>
		static DB db;
		private static GameData gameData;
		/// <summary>
		/// Reading this runs Init on first use. If no DB object exists in the scene, Init only
		/// logs, so the getter returns null and the next read tries again.
		/// </summary>
		public static GameData GameData
		{
			get
			{
				if (gameData == null)
				{
					Init();
				}
				return gameData;
			}
			private set { gameData = value; }
		}
		/// <summary>
		/// Both events start with a no-op handler, so OnApplicationQuit and OnApplicationPause can
		/// invoke them without a null check, even when nothing has subscribed.
		/// </summary>
		public static event System.Action OnQuit = () => { };
		public static event System.Action<bool> OnPause = (bool pause) => { };

		/// <summary>
		/// Set only after a DB object was found and every table parsed. Init(true) parses again
		/// even when this is already true.
		/// </summary>
		static bool isInited = false;
		/// <summary>
		/// Zone number to level settings. A repeated zone in the sheet keeps the last row. Nothing
		/// here clears the dictionaries, so a reparse overwrites matching keys and the quest list
		/// is appended to.
		/// </summary>
		static Dictionary<int, LevelData> LevelData = new Dictionary<int, LevelData>();
		static Dictionary<int, LevelData> LevelData_Tutorial = new Dictionary<int, LevelData>();
		static Dictionary<SpecialZoneType, BonusData> BonusData = new Dictionary<SpecialZoneType, BonusData>();
        static Dictionary<int, DifficultyData> DifficultyData = new Dictionary<int, DifficultyData>();
		static Dictionary<int, List<Reward>> DailyBonusData = new Dictionary<int, List<Reward>>();
		static List<DailyQuestData> DailyQuestData = new List<DailyQuestData>();
        /// <summary>
        /// The single-row tables. Each stays null until its sheet is found with at least one row.
        /// </summary>
        private static RetryWindowData RetryWindowData;
        private static PlayerInitData PlayerInitData;
		private static LevelDifficultyData LevelDifficultyData;
        private static BossData BossData;
        private static DodgingPushData DodgingPushData;

        void Awake ()
		{
			// Does nothing if an earlier GameData read already initialised DB.
			Init();
		}

		void OnApplicationQuit ()
		{
			OnQuit();
		}

		private void OnApplicationPause(bool pause)
		{
			OnPause(pause);
		}

		/// <summary>
		/// force reloads even after a successful init; without a DB object nothing is loaded and
		/// isInited stays false, so the next call tries again.
		/// </summary>
		private static void Init(bool force = false)
		{
			// The non-short-circuit OR gives the same result as || for these two bools.
			if(!isInited | force)
			{
				db = FindObjectOfType<DB>();

				if (db != null)
				{
					// Keeps the object, and with it the sheet components GetData reads, alive
					// across scene loads.
					DontDestroyOnLoad(db.gameObject);
					// Runs on each successful Init, including forced ones.
					PlayerDataManager.Instance.AddListeners();
					// Parsing must come before SetGameData, because SetGameData snapshots the
					// static fields. An exception here leaves isInited false, so the next call
					// retries.
					ParseData();
					SetGameData();
					isInited = true;
				}
				else
				{
					Debug.Log("<color=red>ERROR.</color> DB is not inited!!!");
				}
			}
		}

        private void OnEnable()
        {
            // Subscribing only while enabled, and unsubscribing in OnDisable, stops the static
            // Loader event from calling into a disabled instance.
            Loader.OnScenePreLoad += ScenePreloading;
        }

        private void OnDisable()
        {
            Loader.OnScenePreLoad -= ScenePreloading;
        }

        private void ScenePreloading()
        {
            // Reads the backing field directly, so it relies on Init having already built
            // gameData. Both dictionaries stay in the statics, so switching back and forth loses
            // nothing.
            if (!PlayerDataManager.Instance.IsTutorial)
                gameData.LevelData = LevelData;
            else
                gameData.LevelData = LevelData_Tutorial;
        }

        /// <summary>
        /// Each parser reads one sheet component and fills only its own static. A missing sheet
        /// logs an error and leaves just that collection empty or null.
        /// </summary>
        private static void ParseData()
		{
			ParseBasicLevelData();
            ParseTutorialLevelData();
            ParseBonusData();
            ParseDifficultyData();
			ParseDailyBonusData();
			ParseDailyQuestData();
			ParseRetryWindowData();
            ParsePlayerInitData();
			ParseLevelDifficultyData();
			ParseBossData();
            ParseDodgingPushData();
        }

		/// <summary>
		/// Creates a new GameData that points at the same collection objects, so changes through
		/// either side are shared. It also resets GameData.LevelData to the normal set until the
		/// next scene preload.
		/// </summary>
		private static void SetGameData()
		{
			GameData = new GameData()
			{
				LevelData = LevelData,
				BonusData = BonusData,
                DifficultyData = DifficultyData,
                DailyBonusData = DailyBonusData,
				DailyQuestData = DailyQuestData,
                RetryWindowData = RetryWindowData,
                PlayerInitData = PlayerInitData,
				LevelDifficultyData = LevelDifficultyData,
				BossData = BossData,
                DodgingPushData = DodgingPushData,
            };
		}

		/// <summary>
		/// Adopts another GameData's collections as the statics and then wraps them in a fresh
		/// GameData. Whatever dictionary the given object holds as LevelData becomes the normal
		/// level set, while LevelData_Tutorial is left unchanged.
		/// </summary>
		public static void SetGameData(GameData gameData)
		{
			LevelData = gameData.LevelData;
			BonusData = gameData.BonusData;
			DifficultyData = gameData.DifficultyData;
			DailyBonusData = gameData.DailyBonusData;
			DailyQuestData = gameData.DailyQuestData;
            RetryWindowData = gameData.RetryWindowData;
            PlayerInitData = gameData.PlayerInitData;
			LevelDifficultyData = gameData.LevelDifficultyData;
			BossData = gameData.BossData;
            DodgingPushData = gameData.DodgingPushData;
            SetGameData();
		}

		private static T GetData<T>()
		{
			// If db is null, this forces a full Init. That Init finds db and runs ParseData, which
			// re-enters GetData with db set; only then does the outer lookup continue.
			if (db == null)
			{
				Init(true);
			}
			T component = db.GetComponent<T>();

			if (component == null)
			{
				Debug.LogFormat("<color=red>ERROR.</color> DB is not contain {0}", typeof(T).ToString());
			}
			return component;
		}

		/// <summary>
		/// Fills LevelData with one entry per row, keyed by _Zone. _ZoneType is cast to the enum
		/// without a range check, and the AvailableBonusID and ComboTime lists are the row's own
		/// list objects.
		/// </summary>
		static void ParseBasicLevelData()
		{
			var rows = GetData<AllLevelData>();
			if(rows != null)
			{
				foreach(var row in rows.Rows)
				{
					LevelData[row._Zone] = new LevelData
					{
						Zone = row._Zone,
						ZoneType = (ZoneTypeEnum)row._ZoneType,
						PlatformCount = row._PlatformCount,
						FallSpeedClamp = row._FallSpeedClamp,
						JumpSpeedClamp = row._JumpSpeedClamp,
						MinLocksCount = row._MinLocksCount,
						MaxLocksCount = row._MaxLocksCount,
						MinRhythmPlatform = row._MinRhythmPlatform,
						MaxRhythmPlatform = row._MaxRhythmPlatform,
						MinBonusPlatform = row._MinBonusPlatform,
						MaxBonusPlatform = row._MaxBonusPlatform,
						AvailableBonusID = row._AvailableBonusID,
						StartPlatformSpeed_X = row._StartPlatformSpeed_X,
						InitialSpawnOffsetMultiplier = row._InitialSpawnOffsetMultiplier,
						EndPlatformSpeed_X = row._EndPlatformSpeed_X,
						MinPlatformHeight = row._MinPlatformHeight,
						MaxPlatformHeight = row._MaxPlatformHeight,
						StartPlatformWidth = row._StartPlatformWidth,
						EndPlatformWidth = row._EndPlatformWidth,
						WipeTime = row._WipeTime,
						ComboTime = row._ComboTime,
						StartBackColor = row._StartBackColor,
						EndBackColor = row._EndBackColor
					};
				}
			}
		}
        /// <summary>
        /// Uses the same column mapping as the normal levels, but writes to the separate tutorial
        /// dictionary that ScenePreloading swaps in.
        /// </summary>
        static void ParseTutorialLevelData()
        {
            var rows = GetData<AllTutorialLevelData>();
            if (rows != null)
            {
                foreach (var row in rows.Rows)
                {
                    LevelData_Tutorial[row._Zone] = new LevelData
                    {
                        Zone = row._Zone,
                        ZoneType = (ZoneTypeEnum)row._ZoneType,
                        PlatformCount = row._PlatformCount,
                        FallSpeedClamp = row._FallSpeedClamp,
                        JumpSpeedClamp = row._JumpSpeedClamp,
                        MinLocksCount = row._MinLocksCount,
                        MaxLocksCount = row._MaxLocksCount,
                        MinRhythmPlatform = row._MinRhythmPlatform,
                        MaxRhythmPlatform = row._MaxRhythmPlatform,
                        MinBonusPlatform = row._MinBonusPlatform,
                        MaxBonusPlatform = row._MaxBonusPlatform,
                        AvailableBonusID = row._AvailableBonusID,
                        StartPlatformSpeed_X = row._StartPlatformSpeed_X,
                        InitialSpawnOffsetMultiplier = row._InitialSpawnOffsetMultiplier,
                        EndPlatformSpeed_X = row._EndPlatformSpeed_X,
                        MinPlatformHeight = row._MinPlatformHeight,
                        MaxPlatformHeight = row._MaxPlatformHeight,
                        StartPlatformWidth = row._StartPlatformWidth,
                        EndPlatformWidth = row._EndPlatformWidth,
                        WipeTime = row._WipeTime,
                        ComboTime = row._ComboTime,
                        StartBackColor = row._StartBackColor,
                        EndBackColor = row._EndBackColor
                    };
                }
            }
        }

        static void ParseBonusData()
		{
			var rows = GetData<AllBonusData>();
            if (rows != null)
            {
                foreach (var row in rows.Rows)
                {
                    // The key and Type come from the same cast of _BonusID, so they always agree.
                    // A repeated _BonusID keeps the last row.
                    BonusData[(SpecialZoneType)row._BonusID] = new BonusData()
                    {
                        Type = (SpecialZoneType)row._BonusID,
                        BonusID = row._BonusID,
                        Description = row._Description,
                        BonusName = row._BonusName,
                        IsUpgradable = row._IsUpgradable,
                        BonusValue = row._BonusValue,
                        BonusTime = row._BonusTime,
                        UpgradePrice = row._UpgradePrice,
                        StartBackColor = row._StartBackColor,
                        EndBackColor = row._EndBackColor
                    };
                }
            }
		}

		/// <summary>
		/// GameData.GetDifficultyData relies on these keys: for an index above the entry count, it
		/// reads the key equal to that count.
		/// </summary>
		static void ParseDifficultyData()
		{
			var rows = GetData<AllDifficultyData>();
			if (rows != null)
			{
				foreach (var row in rows.Rows)
				{
					DifficultyData[row._Difficulty] = new DifficultyData()
					{
						Difficulty = row._Difficulty,
						PlatformStartSizeMultiplier = row._PlatformStartSizeMultiplier,
						PlatformEndSizeMultiplier = row._PlatformEndSizeMultiplier,
						PlatformStartSpeedMultiplier = row._PlatformStartSpeedMultiplier,
						PlatformEndSpeedMultiplier = row._PlatformEndSpeedMultiplier,
						DifficultyReward = new Reward()
						{
							RewardType = (RewardType)row._RewardType,
							Value = row._RewardValue
						}
					};
				}
			}
		}

        /// <summary>
        /// Each day gets four rewards, in the order Crystal, Rhythm, Skin, Track, and a repeated
        /// day replaces the earlier list. For example, day 3 with crystals 50 and all other columns
        /// 0 still stores four entries; GameData.GetDailyBonus later drops the zero ones, leaving
        /// only the 50 crystals.
        /// </summary>
        static void ParseDailyBonusData()
        {
            var rows = GetData<AllDailyBonusData>();
            if (rows != null)
            {
                foreach (var row in rows.Rows)
                {
					DailyBonusData[row._Day] = new List<Reward>();
					DailyBonusData[row._Day].Add(new Reward
					{
						RewardType = RewardType.Crystal,
						Value = row._CrystalValue
					});
					DailyBonusData[row._Day].Add(new Reward
					{
						RewardType = RewardType.Rhythm,
						Value = row._RhythmValue
					});
					DailyBonusData[row._Day].Add(new Reward
					{
						RewardType = RewardType.Skin,
						Value = row._Skin
					});
					DailyBonusData[row._Day].Add(new Reward
					{
						RewardType = RewardType.Track,
						Value = row._Track
					});
				}
			}
        }

		/// <summary>
		/// Adds one fresh quest per row, in sheet order, each with progress 0.
		/// GameData.GetDailyQuestData indexes into this order.
		/// </summary>
		static void ParseDailyQuestData()
		{
			var rows = GetData<AllDailyQuestData>();
			if (rows != null)
			{
				foreach (var row in rows.Rows)
				{
					DailyQuestData.Add(new DailyQuestData
                    {
                        QuestType = (QuestType)row._QuestType,
						QuestTarget = row._QuestTarget,
						Reward = new Reward
						{
							RewardType = (RewardType)row._RewardType,
							Value = row._RewardValue
						},
						Description = row._Description,
						QuestProgressTitle = row._QuestProgressTitle
					});
				}

			}
		}

		/// <summary>
		/// Only the first row is used and further rows are ignored. This method is public, and
		/// calling it alone replaces the static object, but the current GameData keeps the old one
		/// until SetGameData runs again.
		/// </summary>
		public static void ParseRetryWindowData()
		{
			var rows = GetData<AllRetryWindowData>();

			if(rows != null)
			{
				if(rows.Rows.Count > 0)
				{
					var row = rows.Rows[0];

					RetryWindowData = new RetryWindowData
					{
						CountdownTimer = row._CountdownTimer,
						ResourceType = (ResourceType)row._ResourceType,
						RetryCost = row._RetryCost,
						BuyResourceCount = row._BuyResourceCount,
						BuyResourcePrice = row._BuyResourcePrice
					};
				}
			}
		}


        /// <summary>
        /// Same first-row rule as ParseRetryWindowData, including the stale GameData reference when
        /// called on its own.
        /// </summary>
        public static void ParsePlayerInitData()
        {
            var rows = GetData<AllPlayerInitData>();

            if (rows != null)
            {
                if (rows.Rows.Count > 0)
                {
                    var row = rows.Rows[0];

                    PlayerInitData = new PlayerInitData
                    {
                        CrystalValue = row._CrystalValue,
						RhythmValue = row._RhythmValue,
						DefaultSkinID = row._DefaultSkinID,
						DefaultTrackID = row._DefaultTrackID,
						MaxHealth = row._MaxHealth,
                        MaxHealth_Tutorial = row._MaxHealth_Tutorial,
                        InvulnerabilityTime = row._InvulnerabilityTime

                    };
                }
            }
        }

		/// <summary>
		/// Same first-row rule as the other single-row parsers.
		/// </summary>
		public static void ParseLevelDifficultyData()
        {
            var rows = GetData<AllLevelDifficultyData>();

            if (rows != null)
            {
                if (rows.Rows.Count > 0)
                {
                    var row = rows.Rows[0];

                    LevelDifficultyData = new LevelDifficultyData
                    {
                        BonusLevelIndex = row._BonusLevelIndex,
                        BossLevelIndex = row._BossLevelIndex,
                        ZonesInLevel = row._ZonesInLevel,
						BossLevelFrequency = row._BossLevelFrequency,
						BonusLevelFrequency = row._BonusLevelFrequency
                    };
                }
            }
        }

		/// <summary>
		/// Same first-row rule as the other single-row parsers.
		/// </summary>
		public static void ParseBossData()
        {
            var rows = GetData<AllBossData>();

            if (rows != null)
            {
                if (rows.Rows.Count > 0)
                {
                    var row = rows.Rows[0];

                    BossData = new BossData()
                    {
                        BombExplodeTime = row._BombExplodeTime,
                        BombSpawnFrequency =  row._BombSpawnFrequency,
                        BossChargeTime = row._BossChargeTime,
                        BossDamage = row._BossDamage,
                        BossDelayTime = row._BossDelayTime,
                        BossHP = row._BossHP,
                        BossPlatformWidth = row._BossPlatformWidth
                     };
                }
            }
        }

        /// <summary>
        /// Same first-row rule as the other single-row parsers.
        /// </summary>
        public static void ParseDodgingPushData()
        {
            var rows = GetData<AllDodgingPushData>();

            if (rows != null)
            {
                if (rows.Rows.Count > 0)
                {
                    var row = rows.Rows[0];

                    DodgingPushData = new DodgingPushData()
                    {
                        SliderSpeed = row._SliderSpeed,
                        DeadZoneFallSpeed = row._DeadZoneFallSpeed,
                        PlatformSpawnRate = row._PlatformSpawnRate,
                        SafeZonePercent = row._SafeZonePercent
						 
                    };
                }
            }
        }

		/// <summary>
		/// Falls back to the id itself when the sheet component or the row is missing. Otherwise it
		/// returns the row's text for langId as is.
		/// </summary>
		public static string Localize(string id, string langId)
		{
			var sheet = GetData<LocalizationData>();
			string result = id;

			if (sheet != null)
			{
				var row = sheet.GetGenRow(id);
				if (row != null)
				{
					result = row.GetStringData(langId);
				}
			}
			return result;
		}

		public static string Localize(string id)
		{
			string result;
			// An empty or null id yields an empty string rather than the id, and logs a message.
			if (string.IsNullOrEmpty(id))
			{
				result = "";
				Debug.Log("Localization ID is empty!");
			}
			else
			{
				result = Localize(id, PlayerDataManager.Instance.GameLanguage.ToString());
			}
			return result;
		}

		public static string Localize(LocalizationData.rowIds id)
		{
			// Uses the enum member's name as the row key.
			return Localize(id.ToString(), PlayerDataManager.Instance.GameLanguage.ToString());
		}
	}
}
