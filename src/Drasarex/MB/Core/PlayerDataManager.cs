/*
 * Keeps one player profile in the static PlayerData, behind a lazily created Instance, and writes
 * it to PlayerPrefs with a UTC stamp when the game quits or pauses. Instance fills PlayerData on
 * first access, either by loading it from PlayerPrefs or by building defaults, and the instance
 * properties then read and write that shared object. AddListeners wires gameplay, UI,
 * authentication and Firebase events to private handlers, which change resources, skins, tracks,
 * level progress, score and boss mechanics, and the static events tell other code about those
 * changes. Daily bonus and daily quest state move forward through reward handlers and Clock ticks.
 * A received copy replaces the local profile only when its version stamp is newer.
 */
using Drasarex.MB.Analytics;
using Drasarex.MB.Data;
using Drasarex.MB.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Drasarex.MB.Core
{
    public class PlayerDataManager
    {
        /// <summary>
        /// Each event starts with an empty handler, so Invoke can be called without a null check
        /// even when nothing else has subscribed.
        /// </summary>
        public static event Action OnInitRequested = () => { };
        public static event Action<ResourceType, int> OnResourceChange = (a, b) => { };
        public static event Action<int> OnResourceIncreaseInGame = (a) => { };

        public static event Action OnChangeDailyQuest = () => { };
        public static event Action OnChangeDailyBonus = () => { };
        public static event Action OnGameLanguageChanged = () => { };

        public static event Action OnMaxCompletedLevelChanged = () => { };
        public static event Action OnMaxLevelZoneReached = () => { };

        public static event Action OnDataSaved = () => { };
        public static event Action OnDataUpdated = () => { };

        /// <summary>
        /// Init returns early while this flag is set. A profile loaded from PlayerPrefs never sets
        /// it, and UpdatePlayerData clears it before it builds a fresh profile.
        /// </summary>
        private static bool isInited = false;
        private static bool isLoggedIn = false;
        private static PlayerDataManager _instance = null;

        /// <summary>
        /// The profile is static, so it outlives any single manager object, and every proxy
        /// property below reads and writes whichever copy is assigned here at the moment.
        /// </summary>
        public static PlayerData PlayerData { get; private set; } = null;



        public static PlayerDataManager Instance
        {
            get
            {
                // The manager is created lazily and only once, and the profile is loaded only if
                // no other path has assigned it yet.
                if (_instance == null)
                {
                    _instance = new PlayerDataManager();
                    if (PlayerData == null)
                    {
                        if (PlayerPrefs.HasKey(Constant.PLAYER_DATA))
                        {
                            string playerData = PlayerPrefs.GetString(Constant.PLAYER_DATA);

                            if (!string.IsNullOrEmpty(playerData))
                            {
                                // A stored profile skips Init, so its saved values stay. Only the
                                // daily bonus and daily quest handlers are hooked again, and the
                                // high score is brought up to date from the last score.
                                PlayerData = Serializer.Deserialize(typeof(PlayerData), playerData) as PlayerData;

                                if (PlayerData != null)
                                {
                                    _instance.InitDailyBonusData();
                                    _instance.InitDailyQuestData();
                                    _instance.SetHighScore();

                                    Debug.Log("Player data deserialized successfuly");
                                }
                                else
                                {
                                    // A stored string that cannot be turned back into a profile is
                                    // replaced by a fresh default profile, the same one a first
                                    // launch gets.
                                    PlayerData = new PlayerData();
                                    _instance.Init();

                                    Debug.Log("Player data deserialization failed, created new instance");
                                }
                            }
                        }
                        else
                        {
                            PlayerData = new PlayerData();
                            _instance.Init();

                            Debug.Log("Initial Player data creation");
                        }


                    }
                }

                return _instance;
            }
        }



        /// <summary>
        /// Both conditions are needed. For example, a quest whose AvailableTime has passed but
        /// whose reward was never taken does not count as available, so the old quest stays active
        /// until its reward is claimed.
        /// </summary>
        public bool IsNextDailyQuestAvailable { get => DailyQuestData.AvailableTime <= Clock.CurrentTime && DailyQuestData.IsRewardTaken; }
        public bool IsNextDailyBonusAvailable { get => DailyBonusData.AvailableTime <= Clock.CurrentTime && DailyBonusData.IsRewardTaken; }

        public bool IsSkinDailyBonusTaken { get => PlayerData.IsSkinDailyBonusTaken; private set { PlayerData.IsSkinDailyBonusTaken = value; } }
        public bool IsTrackDailyBonusTaken { get => PlayerData.IsTrackDailyBonusTaken; private set { PlayerData.IsTrackDailyBonusTaken = value; } }
        public bool IsTutorial { get => PlayerData.IsTutorial; private set { PlayerData.IsTutorial = value; } }

        public int CurrentQuestIndex { get => PlayerData.CurrentQuestIndex; private set { PlayerData.CurrentQuestIndex = value; } }
        public DateTime questRefreshTime { get => PlayerData.questRefreshTime; private set { PlayerData.questRefreshTime = value; } }

        /// <summary>
        /// Ref returns give callers the stored field itself, so writes such as ScoreData.highScore
        /// in SetHighScore change the profile and not a copy.
        /// </summary>
        public ref SettingsData SettingsPreset { get => ref PlayerData.SettingsPreset; }
        public ref ScoreData ScoreData { get => ref PlayerData.ScoreData; }

        public LanguageEnum GameLanguage { get => PlayerData.GameLanguage; private set { PlayerData.GameLanguage = value; } }

        /// <summary>
        /// The setters of these proxy properties are private, so outside code changes profile
        /// values only through the public methods or through the handlers bound to events.
        /// </summary>
        public Dictionary<ResourceType, int> Resources { get => PlayerData.resources; private set { PlayerData.resources = value; } }

        public BossMechanicsEnum BossMechanics { get => PlayerData.BossMechanics; private set { PlayerData.BossMechanics = value; } }

        public AuthenticationUserData currentUserData { get => PlayerData.currentUserData; private set { PlayerData.currentUserData = value; } }

        public int MaxCompletedLevel { get => PlayerData.MaxCompletedLevel; private set { PlayerData.MaxCompletedLevel = value; } }
        public int MaxLevelZoneReached { get => PlayerData.MaxLevelZoneReached; private set { PlayerData.MaxLevelZoneReached = value; } }

        /// <summary>
        /// Gives the zone's position counted across all levels, assuming ten zones per level. For
        /// example, MaxCompletedLevel 3 and currentZone 4 give (3 - 1) * 10 + 4 = 24.
        /// </summary>
        public int CurrentZoneOveral => (PlayerData.MaxCompletedLevel - 1) * 10 + GameManager.Instance.Player.SessionData.currentZone;

        public BonusUpgradeData BonusUpgradeData { get => PlayerData.bonusUpgradeData; private set { PlayerData.bonusUpgradeData = value; } }
        public DailyBonusData DailyBonusData { get => PlayerData.dailyBonusData; private set { PlayerData.dailyBonusData = value; } }
        public DailyQuestData DailyQuestData { get => PlayerData.dailyQuestData; private set { PlayerData.dailyQuestData = value; } }

        /// <summary>
        /// Built by InitConditionTakenObjects from the loaded asset bundles. It stays unset until
        /// that method runs.
        /// </summary>
        public Dictionary<int, IConditionTaken> ConditionTakenObjects { get; private set; }

        public int SelectedSkinID { get => PlayerData.SelectedSkinID; private set { PlayerData.SelectedSkinID = value; } }
        public List<int> BoughtSkinsID { get => PlayerData.BoughtSkinsID; private set { PlayerData.BoughtSkinsID = value; } }

        public int SelectedTrackID { get => PlayerData.SelectedTrackID; private set { PlayerData.SelectedTrackID = value; } }
        public List<int> BoughtTracksID { get => PlayerData.BoughtTracksID; private set { PlayerData.BoughtTracksID = value; } }

        public bool IsLoggedIn => isLoggedIn;


        /// <summary>
        /// These are ordinary methods and not Unity messages, since this class has no base type.
        /// They run only through the DB.OnQuit and DB.OnPause subscriptions made in AddListeners.
        /// </summary>
        void OnApplicationQuit() => Save();
        void OnApplicationPause(bool pause)
        {
            // Saves only when the app is going into pause, not when it resumes.
            if (pause)
                Save();
        }

        void Init()
        {
            if (isInited)
                return;

            // The oldest possible stamp marks a profile that has never been saved.
            // CreateNewPlayerData and the stamp comparison in UpdatePlayerData rely on this.
            PlayerData.versionTimeStamp = DateTime.MinValue;
            currentUserData = AuthenticationManager.Instance != null ? AuthenticationManager.Instance.UserData : null;

            // A new profile starts inside the tutorial. This changes how UpdateMaxCompletedLevel
            // and CheckBossZone behave until TutorialEnd runs.
            IsTutorial = true;

            InitBonusUpgradeData();
            InitResourceData();
            InitDailyBonusData();
            // The quest setup reads CurrentQuestIndex, which at this point still has the default
            // value of the new profile.
            InitDailyQuestData();
            InitGameLanguage();
            InitScoreData();
            InitSettingsPreset();
            InitLastCompletedProgress();
            InitBossMechanics();

            // Removing the handler before adding it keeps a single subscription if Init runs
            // again. Default skins and tracks are set only when the loader raises OnDataLoaded.
            Loader.OnDataLoaded -= LoadSkinTrackData;
            Loader.OnDataLoaded += LoadSkinTrackData;

            isInited = true;
        }


        public void AddListeners()
        {
            // Detaching everything first means that calling this method twice does not register
            // each handler twice.
            RemoveListeners();

            DB.OnQuit += OnApplicationQuit;
            DB.OnPause += OnApplicationPause;

            GameManager.OnGainPoints += SetScore;

            PlayerAnimationHandler.OnChestFall += NextBossRandomMechanics;

            AuthenticationManager.OnUserEnters += LogIn;

            SkinChangeWindow.OnSelectedSkinChange += ChangeSelectedSkin;
            SkinChangeWindow.OnSkinUnlocked += AddSkin;

            TracksWindow.OnSelectedTrackChange += ChangeSelectedTrack;
            TracksWindow.OnTrackUnlocked += AddTrack;


            Player.OnZonesReachedChange += UpdateLastCompletedZone;
            Player.OnNewLevelReached += UpdateMaxCompletedLevel;

            Player.OnDestroyPlatform += UpdateDestroyedPlatformsCount;

            PlayerAnimationHandler.OnChestHit += BonusChestHit;
            PlayerAnimationHandler.OnChestOpen += GetLevelReward;

            NotificationManager.OnPause += AddNotifications;

            TutorialManager.OnTutorialEnd += TutorialEnd;

            SettingsWindow.OnRestartTutorialClick += RestartTutorial;

            // The condition objects are rebuilt on every loader pass, so they always reflect the
            // currently loaded track and skin assets.
            Loader.OnDataLoaded += InitConditionTakenObjects;

            FirebaseDBManager.OnDataReceived += UpdatePlayerData;
            FirebaseDBManager.OnDataFailedToLoad += CreateNewPlayerData;
        }

        public void RemoveListeners()
        {
            DB.OnQuit -= OnApplicationQuit;
            DB.OnPause -= OnApplicationPause;

            GameManager.OnGainPoints -= SetScore;

            PlayerAnimationHandler.OnChestFall -= NextBossRandomMechanics;

            // This also detaches a pending LoadSkinTrackData that Init may have registered.
            Loader.OnDataLoaded -= LoadSkinTrackData;

            AuthenticationManager.OnUserEnters -= LogIn;

            SkinChangeWindow.OnSelectedSkinChange -= ChangeSelectedSkin;
            SkinChangeWindow.OnSkinUnlocked -= AddSkin;

            TracksWindow.OnSelectedTrackChange -= ChangeSelectedTrack;
            TracksWindow.OnTrackUnlocked -= AddTrack;

            Player.OnZonesReachedChange -= UpdateLastCompletedZone;
            Player.OnNewLevelReached -= UpdateMaxCompletedLevel;

            Player.OnDestroyPlatform -= UpdateDestroyedPlatformsCount;

            PlayerAnimationHandler.OnChestHit -= BonusChestHit;
            PlayerAnimationHandler.OnChestOpen -= GetLevelReward;

            NotificationManager.OnPause -= AddNotifications;

            TutorialManager.OnTutorialEnd -= TutorialEnd;

            SettingsWindow.OnRestartTutorialClick -= RestartTutorial;

            Loader.OnDataLoaded -= InitConditionTakenObjects;

            FirebaseDBManager.OnDataReceived -= UpdatePlayerData;
            FirebaseDBManager.OnDataFailedToLoad -= CreateNewPlayerData;
        }

        // A failed or empty load replaces only a profile that was never saved (it still carries the
        // oldest stamp); a saved local profile stays.
        void CreateNewPlayerData() => UpdatePlayerData(PlayerData?.versionTimeStamp > DateTime.MinValue ? PlayerData : null);


        void UpdatePlayerData(PlayerData data)
        {
            if (data == null)
            {
                // The flag is cleared so that Init really runs on the fresh profile. The default
                // skins and tracks are then set at once, without waiting for the loader.
                isInited = false;
                data = new PlayerData();
                PlayerData = data;
                Instance.Init();
                LoadSkinTrackData();
            }
            else
            {
                // A received copy that is older or equally old is ignored. Either way, the high
                // score, the condition objects and OnDataUpdated still run for the profile that is
                // kept.
                if (data.versionTimeStamp > PlayerData.versionTimeStamp)
                {
                    // The received copy keeps its own skins and tracks, also when it replaces a
                    // new profile whose defaults still wait for the loader.
                    Loader.OnDataLoaded -= LoadSkinTrackData;
                    // The quest hooks are removed while DailyQuestData still points to the old
                    // quest, because RemoveDailyQuestListeners decides what to detach by reading
                    // that quest's type.
                    RemoveDailyQuestListeners();
                    PlayerData = data;
                    // Hooked as on a copy loaded from PlayerPrefs: handlers do not survive
                    // serialization.
                    InitDailyBonusData();
                    InitDailyQuestData();
                }
            }

            Instance.SetHighScore();
            InitConditionTakenObjects();
            OnDataUpdated.Invoke();
        }



        void Save()
        {
            // The stamp is set before serializing, so the stored text carries the same version
            // time that UpdatePlayerData later compares against.
            PlayerData.versionTimeStamp = DateTime.UtcNow;
            string json = Serializer.Serialize(typeof(PlayerData), PlayerData);
            PlayerPrefs.SetString(Constant.PLAYER_DATA, json);
            PlayerPrefs.Save();

            OnDataSaved.Invoke();
        }

        /// <summary>
        /// Resets owned skins and tracks to the defaults. It runs only for a new profile, so a
        /// stored or received copy keeps its own.
        /// </summary>
        void LoadSkinTrackData()
        {
            // The method removes its own subscription, so the defaults are applied at most once
            // for each time it is registered.
            Loader.OnDataLoaded -= LoadSkinTrackData;

            InitSkins();
            InitTracks();
        }
        void LogIn() => isLoggedIn = true;

        void InitBossMechanics()
        {
            BossMechanics = BossMechanicsEnum.Charge;
            NextBossRandomMechanics();
        }

        /// <summary>
        /// Draws random values until it gets one that is neither the current mechanic nor
        /// NotDefined, so two boss fights in a row never use the same mechanic. Random.Range with
        /// int arguments excludes its upper bound, so indexes run from 0 to the count of enum names
        /// minus one.
        /// </summary>
        void NextBossRandomMechanics()
        {
            BossMechanicsEnum newMechanics = BossMechanics;

            while (newMechanics == BossMechanics || newMechanics == BossMechanicsEnum.NotDefined)
            {
                newMechanics = (BossMechanicsEnum)UnityEngine.Random.Range(0, Enum.GetNames(typeof(BossMechanicsEnum)).Length);
            }

            BossMechanics = newMechanics;
        }

        void GetLevelReward()
        {
            // The reward comes from the difficulty entry of MaxCompletedLevel, and its reward type
            // is cast straight to ResourceType.
            var levelDifficulty = DB.GameData.GetDifficultyData(MaxCompletedLevel);

            IncreaseResource((ResourceType)levelDifficulty.DifficultyReward.RewardType, levelDifficulty.DifficultyReward.Value);

        }

        void ChangeSelectedSkin(SkinData skinData) => SelectedSkinID = skinData.id;

        void ChangeSelectedTrack(TrackData trackData) => SelectedTrackID = trackData.id;


        void UpdateLastCompletedZone(int zonesReached)
        {
            // A new record is stored without raising an event. Only reaching a zone equal to the
            // stored record fires OnMaxLevelZoneReached, and a lower zone does nothing.
            if (zonesReached > MaxLevelZoneReached)
            {
                MaxLevelZoneReached = zonesReached;
            }
            else if (zonesReached == MaxLevelZoneReached)
            {
                OnMaxLevelZoneReached.Invoke();
            }
        }

        void UpdateMaxCompletedLevel()
        {
            // The zone record is reset on every new level, also during the tutorial. The level
            // counter itself advances only outside the tutorial.
            MaxLevelZoneReached = 0;

            if (!IsTutorial)
            {
                // The analytics event reports the level that was just finished, because it is sent
                // before the counter is increased.
                AnalyticsManager.Instance.SendLevelPassedEvent(MaxCompletedLevel);
                MaxCompletedLevel++;
                OnMaxCompletedLevelChanged.Invoke();
            }

            Debug.LogFormat("New Level reached! Level set to: {0}", MaxCompletedLevel);
        }

        void InitLastCompletedProgress()
        {
            MaxCompletedLevel = 1; //1-starting level
            MaxLevelZoneReached = 0;
        }

        void InitConditionTakenObjects()
        {
            // Ids share one key space across tracks and skins. Dictionary.Add throws if a track
            // and a skin carry the same id.
            ConditionTakenObjects = new Dictionary<int, IConditionTaken>();

            foreach (var trackData in AssetBundlesManager.Instance.TracksAsset.trackData)
            {
                if (trackData is IConditionTaken)
                    ConditionTakenObjects.Add(trackData.id, trackData);
            }

            foreach (var skinData in AssetBundlesManager.Instance.SkinsAsset.skinData)
            {
                if (skinData is IConditionTaken)
                    ConditionTakenObjects.Add(skinData.id, skinData);
            }

        }

        void UpdateDestroyedPlatformsCount()
        {
            foreach (var conditionTakenObj in ConditionTakenObjects)
            {
                // Every condition-bound skin or track whose quest counts destroyed platforms moves
                // one step forward for each destroyed platform, whether or not it is already
                // owned.
                if (conditionTakenObj.Value.QuestData.QuestType == QuestType.DestroyPlatform)
                {
                    conditionTakenObj.Value.QuestData.IncreaseQuestProgress();
                }
            }
        }

        void InitTracks()
        {
            // The owned list starts with only the default item, so the selected item is always one
            // the player owns.
            SelectedTrackID = DB.GameData.PlayerInitData.DefaultTrackID;
            List<int> tracks = new List<int>();
            tracks.Add(SelectedTrackID);
            BoughtTracksID = tracks;
        }

        void InitSkins()
        {
            SelectedSkinID = DB.GameData.PlayerInitData.DefaultSkinID;
            List<int> skins = new List<int>();
            skins.Add(SelectedSkinID);
            BoughtSkinsID = skins;
        }

        void InitSettingsPreset() => SettingsPreset = new SettingsData() { isMusicEnabled = true, isSoundEnabled = true };

        void InitGameLanguage()
        {
            // New profiles start in this language. Stored profiles keep the language they were
            // saved with.
            GameLanguage = LanguageEnum._ZH_CN;
        }

        void InitScoreData() => ScoreData = new ScoreData();

        /// <summary>
        /// The high score only ever rises. SetScore records the last score, and this method
        /// compares it against the high score. For example, a lastScore of 120 against a highScore
        /// of 90 sets highScore to 120.
        /// </summary>
        public void SetHighScore()
        {
            if (ScoreData.lastScore > ScoreData.highScore)
            {
                ScoreData.highScore = ScoreData.lastScore;
            }
        }

        public void SetScore(int score)
        {
            ScoreData.lastScore = score;
        }

        /// <summary>
        /// A zone is a bonus zone only at the configured index and only on levels that are a
        /// multiple of the frequency. For example, with a frequency of 3, levels 3, 6 and 9
        /// qualify.
        /// </summary>
        public bool CheckBonusZone(int index) => (index == DB.GameData.LevelDifficultyData.BonusLevelIndex
            && MaxCompletedLevel % DB.GameData.LevelDifficultyData.BonusLevelFrequency == 0);

        public bool CheckBossZone(int index)
        {
            // During the tutorial the boss appears at its index on every level, and the frequency
            // check is skipped.
            if (IsTutorial)
                return index == DB.GameData.LevelDifficultyData.BossLevelIndex;
            else
                return (index == DB.GameData.LevelDifficultyData.BossLevelIndex
                    && MaxCompletedLevel % DB.GameData.LevelDifficultyData.BossLevelFrequency == 0);
        }

        void InitBonusUpgradeData()
        {
            BonusUpgradeData = new BonusUpgradeData();
            foreach (var type in DB.GameData.BonusData.Keys)
            {
                if (DB.GameData.BonusData[type].IsUpgradable)
                {
                    // Only upgradable bonuses get an entry, starting at level 0.
                    // GetBonusUpgradeLevel also returns 0 for any type without an entry.
                    BonusUpgradeData.currentBonusLevels.Add(type, 0);
                }
            }
        }

        void InitResourceData()
        {
            Resources = new Dictionary<ResourceType, int>();

            var names = Enum.GetNames(typeof(ResourceType));
            foreach (var name in names)
            {
                // Every value named in ResourceType gets a count of 0, so ContainsKey checks
                // succeed on a fresh profile.
                Resources[(ResourceType)Enum.Parse(typeof(ResourceType), name)] = 0;
            }
        }

        void InitDailyBonusData()
        {
            // Bonus data is built only when none exists. A loaded profile keeps its current day
            // and rewards and only gets its handler and its tick check hooked again.
            if (DailyBonusData == null)
            {
                DailyBonusData = new DailyBonusData()
                {
                    CurrentDay = 1,
                    TakenBonusDay = 0,
                    DailyRewards = new Dictionary<int, Reward>()
                };

                // Copies the reward of each configured day into the profile, so CurrentDay is used
                // later as a key into DailyRewards.
                foreach (var reward in DB.GameData.DailyBonusData.Keys)
                {
                    DailyBonusData.DailyRewards.Add(reward, DB.GameData.GetDailyBonus(reward));
                }
            }

            DailyBonusData.OnBonusTake += TakeBonusReward;

            // The clock is polled only while a taken reward is waiting for its next available
            // time.
            if (DailyBonusData.IsRewardTaken && DailyBonusData.AvailableTime > Clock.CurrentTime)
            {
                Clock.OnTick -= CheckDailyBonusAvailable;
                Clock.OnTick += CheckDailyBonusAvailable;
            }
        }

        void InitDailyQuestData()
        {
            if (DailyQuestData == null)
            {
                DailyQuestData = DB.GameData.GetDailyQuestData(CurrentQuestIndex);
            }


            // If the waiting time of a taken quest has already passed, SetNextQuest moves on to
            // the next index and calls this method again on the new quest. The recursion stops
            // once the fetched quest is not available yet.
            if (IsNextDailyQuestAvailable)
            {
                SetNextQuest();
            }
            else
            {
                if (DailyQuestData.IsRewardTaken && DailyQuestData.AvailableTime > Clock.CurrentTime)
                {
                    Clock.OnTick -= CheckDailyQuestAvailable;
                    Clock.OnTick += CheckDailyQuestAvailable;
                }

                // When the quest completes, its progress hooks are removed, so no further events
                // count toward it.
                DailyQuestData.OnQuestComplete += RemoveDailyQuestListeners;
                DailyQuestData.OnTakeQuestReward += TakeQuestReward;

                AddDailyQuestListeners();
            }


        }

        void TakeQuestReward()
        {
            TakeReward(DailyQuestData.Reward);
            // The time is set after paying out, so IsNextDailyQuestAvailable becomes false until
            // that time passes. CheckDailyQuestAvailable then switches to the next quest.
            DailyQuestData.SetAvailableTime();

            Clock.OnTick += CheckDailyQuestAvailable;
        }

        void TakeBonusReward()
        {
            // Pays the reward that is stored for the current day.
            TakeReward(DailyBonusData.DailyRewards[DailyBonusData.CurrentDay]);
            DailyBonusData.SetAvailableTime();

            Clock.OnTick += CheckDailyBonusAvailable;
        }

        void TakeReward(Reward reward)
        {
            switch (reward.RewardType)
            {
                case RewardType.Crystal:
                    IncreaseResource(ResourceType.Crystal, reward.Value);
                    break;

                case RewardType.Rhythm:
                    IncreaseResource(ResourceType.Rhythm, reward.Value);

                    break;

                case RewardType.Skin:
                    // A skin or track reward stores the item's id in Value. An id with no matching
                    // loaded asset pays nothing. Reward types that no case matches also pay
                    // nothing.
                    SkinData skinData = AssetBundlesManager.Instance.SkinsAsset.skinData.FirstOrDefault(s => s.id == reward.Value);
                    if (skinData != null)
                    {
                        AddSkin(skinData, true);
                    }

                    break;

                case RewardType.Track:
                    TrackData trackData = AssetBundlesManager.Instance.TracksAsset.trackData.FirstOrDefault(t => t.id == reward.Value);
                    if (trackData != null)
                    {
                        AddTrack(trackData, true);
                    }

                    break;
            }
        }

        void SetNextQuest()
        {
            // The quest is cleared so that InitDailyQuestData fetches fresh data for the new index
            // and does not reuse the old object.
            DailyQuestData = null;

            CurrentQuestIndex++;
            // The index wraps around the number of configured quests. For example, with 5 quests
            // the index goes from 4 to 5 and Mathf.Repeat turns it into 0.
            CurrentQuestIndex = (int)Mathf.Repeat(CurrentQuestIndex, DB.GameData.DailyQuestData.Count);

            InitDailyQuestData();

            OnChangeDailyQuest.Invoke();
        }

        void SetNextBonus()
        {
            DailyBonusData.CurrentDay++;

            // Going past the last day throws away the whole bonus data and rebuilds it from day 1.
            // For example, with 7 rewards, day 7 becomes 8, which is more than 7, so the cycle
            // restarts.
            if (DailyBonusData.CurrentDay > DailyBonusData.DailyRewards.Count)
            {
                DailyBonusData = null;
                InitDailyBonusData();
            }

            OnChangeDailyBonus.Invoke();
        }

        void IncreaseQuestProgress() => DailyQuestData.IncreaseQuestProgress();

        void IncreaseQuestProgress(SpecialZoneType zoneType) => DailyQuestData.IncreaseQuestProgress(zoneType);

        void CheckDailyQuestAvailable()
        {
            if (IsNextDailyQuestAvailable)
            {
                // The tick handler is removed before switching, because the setup of the new quest
                // adds it again only if that quest is waiting.
                Clock.OnTick -= CheckDailyQuestAvailable;

                SetNextQuest();
            }
        }

        void CheckDailyBonusAvailable()
        {
            if (IsNextDailyBonusAvailable)
            {
                Clock.OnTick -= CheckDailyBonusAvailable;

                SetNextBonus();
            }
        }

        void AddDailyQuestListeners()
        {
            // Only platform destruction and the four pick-up quest types hook an event here.
            // CollectRhythm and LockedPlatform quests get no progress hook from this class. The
            // two overloads of IncreaseQuestProgress are matched to the event's signature.
            switch (DailyQuestData.QuestType)
            {
                case QuestType.DestroyPlatform:
                    Player.OnDestroyPlatform += IncreaseQuestProgress;
                    break;
                case QuestType.CollectRhythm:
                    break;
                case QuestType.LockedPlatform:
                    break;
                case QuestType.PickUpLeap:
                case QuestType.PickUpMultiply:
                case QuestType.PickUpSlowDown:
                case QuestType.PickUpWholeDestruction:
                    Player.OnBonusTaken += IncreaseQuestProgress;
                    break;

            }
        }

        void RemoveDailyQuestListeners()
        {
            // This must mirror the switch in AddDailyQuestListeners case by case, so that every
            // hook that was added gets removed.
            switch (DailyQuestData.QuestType)
            {
                case QuestType.DestroyPlatform:
                    Player.OnDestroyPlatform -= IncreaseQuestProgress;
                    break;
                case QuestType.CollectRhythm:
                    break;
                case QuestType.LockedPlatform:
                    break;
                case QuestType.PickUpLeap:
                case QuestType.PickUpMultiply:
                case QuestType.PickUpSlowDown:
                case QuestType.PickUpWholeDestruction:
                    Player.OnBonusTaken -= IncreaseQuestProgress;
                    break;

            }
        }

        void AddNotifications()
        {
            // Each reward that has already been taken schedules a notification for the time the
            // reward becomes available again.
            if (DailyQuestData.IsRewardTaken)
            {
                NotificationManager.Instance.SendNotification(Constant.NOTIFICATION_TITLE, "Daily quest refreshed", DailyQuestData.AvailableTime);
            }

            if (DailyBonusData.IsRewardTaken)
            {
                NotificationManager.Instance.SendNotification(Constant.NOTIFICATION_TITLE, "Daily bonus refreshed", DailyBonusData.AvailableTime);
            }
        }

        /// <summary>
        /// This public overload serves the unlock event from the skin window and does not count as
        /// a daily reward.
        /// </summary>
        public void AddSkin(SkinData skin) => AddSkin(skin, false);
        void AddSkin(SkinData skinData, bool isDailyReward = false)
        {
            if (isDailyReward)
                IsSkinDailyBonusTaken = true;

            // An id is added only once, so unlocking a skin that is already owned leaves the list
            // unchanged.
            if (!BoughtSkinsID.Contains(skinData.id))
                BoughtSkinsID.Add(skinData.id);
        }

        void GetSkin()
        {

        }

        public void AddTrack(TrackData trackData) => AddTrack(trackData, false);
        void AddTrack(TrackData trackData, bool isDailyReward = false)
        {
            if (isDailyReward)
                IsTrackDailyBonusTaken = true;

            // As with skins, the daily-reward flag is set even if the track was already owned,
            // while the owned list never gets a repeated id.
            if (!BoughtTracksID.Contains(trackData.id))
                BoughtTracksID.Add(trackData.id);
        }

        void GetTrack()
        {

        }

        public int GetBonusUpgradeLevel(SpecialZoneType zoneType)
        {
            int ret = 0;
            if (BonusUpgradeData.currentBonusLevels.ContainsKey(zoneType))
            {
                ret = BonusUpgradeData.currentBonusLevels[zoneType];
            }

            return ret;
        }

        /// <summary>
        /// The indexer adds a missing type or overwrites an existing level. It is not limited to
        /// the upgradable types set up at start.
        /// </summary>
        public void SetBonusUpgradeLevel(SpecialZoneType zoneType, int newBonusLevel) => BonusUpgradeData.currentBonusLevels[zoneType] = newBonusLevel;


        public int GetResourceCount(ResourceType type)
        {
            // Returns -1 for a type that has no entry, which is different from an owned count of
            // 0.
            int ret = -1;
            if (Resources.ContainsKey(type))
            {
                ret = Resources[type];
            }
            return ret;
        }

        public void ReduceResource(ResourceType type, int count)
        {
            if (Resources.ContainsKey(type))
            {
                // A cost larger than the balance leaves the balance unchanged and only logs the
                // shortfall. For example, 5 owned against a cost of 8 logs a shortfall of 3. The
                // caller gets no return value to detect this.
                if (Resources[type] >= count)
                {
                    Resources[type] -= count;
                    OnResourceChange.Invoke(type, Resources[type]);
                }
                else
                {
                    Debug.LogFormat("Not enough {0} {1} resource", count - Resources[type], type);
                }
            }
        }

        public void IncreaseResource(ResourceType type, int count)
        {
            // Types that have no entry are ignored silently, and no event is raised for them.
            if (Resources.ContainsKey(type))
            {
                Resources[type] += count;
                OnResourceChange.Invoke(type, Resources[type]);
            }
        }

        void BonusChestHit() => IncreaseResource(ResourceType.Rhythm, 1);


        public void ChangeGameLanguage(LanguageEnum newLanguage)
        {
            GameLanguage = newLanguage;
            OnGameLanguageChanged.Invoke();
        }

        void TutorialEnd() => IsTutorial = false;

        void RestartTutorial()
        {
            IsTutorial = true;

            // After the menu scene load is requested, the next boss is fixed to BombThrow and is
            // not drawn at random.
            Loader.Instance.LoadScene(Constant.MENU_SCENE);
            BossMechanics = BossMechanicsEnum.BombThrow;
        }
    }
}
