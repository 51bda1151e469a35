// Host: the MenuScene builder: UIManager, MasterAudio, AudioManager, WindowManager with its prefabs, and the UICanvas with the menu windows and the sign-in window.
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using Drasarex.MB.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class MenuScene
    {
        /// <summary>
        /// Builds the whole menu scene: the shared objects come first, then one canvas, then every
        /// menu window is parented under it in the order of the calls below.
        /// </summary>
        public static void Create()
        {
            Shared();
            // The (GameObject) cast on null picks the Build.UI overload that takes a GameObject
            // parent, so the canvas is created without a parent.
            var canvas = Build.UI("UICanvas", (GameObject)null);
            // Unity throws when a tag that is not defined in the project's tag list is assigned,
            // so "UICanvas" has to exist there.
            canvas.tag = "UICanvas";
            canvas.AddComponent<Canvas>();
            StartWindow(canvas);
            DailyWindow(canvas);
            SkinWindow(canvas);
            TracksWindow(canvas);
            SettingsWindow(canvas);
            UpgradeWindow(canvas);
            // Unlike the windows above, the sign-in window is not built through WindowRoot, so it
            // gets no WindowType and no header flag.
            AuthenticationWindow(canvas);
        }

        /// <summary>What both the menu and the game scene hold outside their canvas.</summary>
        public static void Shared()
        {
            // The UIManager and its sprite lists are built before the audio and window objects.
            UIManager();
            var audio = Build.Obj("MasterAudio");
            // MasterAudio's persistBetweenScenes flag keeps this audio object alive across scene
            // loads; the PlaylistController is added to the same object.
            audio.AddComponent<MasterAudio>().Set("persistBetweenScenes", true);
            audio.AddComponent<PlaylistController>();
            Build.Obj("AudioManager").AddComponent<AudioManager>();
            // The three prefabs that WindowManager receives are assembled in code through
            // Engine.Prefab, not loaded from assets. Each helper below adds its own RectTransform
            // to its prefab.
            Build.Obj("WindowManager").AddComponent<WindowManager>()
                .Set("topPanelPrefab", TopPanelPrefab())
                .Set("backgroundPrefab", BackgroundPrefab())
                .Set("unavailableButtonPrefab", UnavailablePrefab());
        }

        static void UIManager()
        {
            // Each list has one entry per enum value, in the ascending value order that
            // Enum.GetValues returns. Sprite names are a prefix plus the value's name: a
            // RewardType value named Foo asks Build.Sprite for "RewardFoo". Resource icons use the
            // bare name. Zone items share one completed colour (white) and one uncompleted colour
            // (mid grey).
            Build.Obj("UIManager").AddComponent<UIManager>()
                .Set("zoneItemTypeSprites", Enum.GetValues<ZoneTypeEnum>().Select(t => new ZoneItemTypeSprite { zoneType = t, zoneTypeSprite = Build.Sprite("Zone" + t), completedColor = Color.white, uncompletedColor = new Color(0.5f, 0.5f, 0.5f, 1) }).ToList())
                .Set("resourceIcons", Enum.GetValues<ResourceType>().Select(t => new ResourceItem { resourceType = t, icon = Build.Sprite(t.ToString()) }).ToList())
                .Set("dailyBonusIcons", Enum.GetValues<RewardType>().Select(t => new DailyBonusItemSprite { rewardType = t, dailyBonusSprite = Build.Sprite("Reward" + t) }).ToList())
                .Set("dailyQuestIcons", Enum.GetValues<QuestType>().Select(t => new DailyQuestItemSprite { questType = t, sprite = Build.Sprite("Quest" + t) }).ToList())
                .Set("bonusItemIcons", Enum.GetValues<SpecialZoneType>().Select(t => new BonusItemSprite { zoneType = t, sprite = Build.Sprite("Bonus" + t) }).ToList())
                .Set("retryBuyItemIcons", Enumerable.Range(1, 3).Select(i => Build.Sprite("RetryBuy" + i)).ToList())
                .Set("underlayMaterial", Build.Material("Underlay"))
                .Set("notEnoughResource", new Color(1, 0.2f, 0.2f, 1));
        }

        /// <summary>
        /// The top panel prefab holds a back button and two resource counters. Each
        /// ResourceTextField is bound to one ResourceType (Crystal or Rhythm), and only the back
        /// button is handed to TopPanel.
        /// </summary>
        static GameObject TopPanelPrefab()
        {
            var prefab = Engine.Prefab("TopPanel");
            prefab.AddComponent<RectTransform>();
            var back = Build.Button("BackBtn", prefab);
            Build.Text("CrystalCount", prefab).gameObject.AddComponent<ResourceTextField>().Set("resourceToDisplay", ResourceType.Crystal);
            Build.Text("RhythmCount", prefab).gameObject.AddComponent<ResourceTextField>().Set("resourceToDisplay", ResourceType.Rhythm);
            prefab.AddComponent<TopPanel>().Set("backBtn", back);
            return prefab;
        }

        static GameObject BackgroundPrefab()
        {
            var prefab = Engine.Prefab("Background");
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<Image>();
            return prefab;
        }

        /// <summary>
        /// The panel's content sits under a separate root, created with the false flag that
        /// WindowRoot also passes. That root, not the prefab itself, is given to UnavailablePanel
        /// as rootHolder. The text starts out as "Not enough resources".
        /// </summary>
        static GameObject UnavailablePrefab()
        {
            var prefab = Engine.Prefab("UnavailablePanel");
            prefab.AddComponent<RectTransform>();
            var root = Build.UI("UnavailableRoot", prefab, false);
            Build.Text("UnavailableText", root, "Not enough resources");
            prefab.AddComponent<UnavailablePanel>().Set("rootHolder", root);
            return prefab;
        }

        /// <summary>
        /// The start window is the Initial window type and is created without the false flag the
        /// other windows get. Each of its buttons is stored in the StartWindow field for the window
        /// that button leads to, plus play and exit.
        /// </summary>
        static void StartWindow(GameObject canvas)
        {
            var root = Build.UI("StartWindow", canvas);
            root.AddComponent<StartWindow>()
                .Set("windowType", WindowType.Initial)
                .Set("currentLevel", Build.Text("CurrentLevel", root))
                .Set("dailyWindowBtn", Build.Button("DailyBtn", root))
                .Set("trackWindowBtn", Build.Button("TracksBtn", root))
                .Set("settingsWindowButton", Build.Button("SettingsBtn", root))
                .Set("skinWindowBtn", Build.Button("SkinsBtn", root))
                .Set("upgradeWindowBtn", Build.Button("UpgradesBtn", root))
                .Set("playBtn", Build.Button("PlayBtn", root))
                .Set("exitBtn", Build.Button("ExitBtn", root));
        }
    

        /// <summary>A window under the canvas, inactive until WindowManager opens it, with the header (back button).</summary>
        static GameObject WindowRoot<T>(GameObject canvas, string name, WindowType type, out T window) where T : Window
        {
            // Set hands back the component typed as T, so the out parameter gets the concrete
            // window. isHeaderEnabled is then assigned directly rather than through Set.
            var root = Build.UI(name, canvas, false);
            window = root.AddComponent<T>().Set("windowType", type);
            window.isHeaderEnabled = true;
            return root;
        }

        /// <summary>
        /// A countdown label: the text component is disabled when it is built, and the
        /// ReverseTextTimer is added to that same text object.
        /// </summary>
        static ReverseTextTimer Timer(string name, GameObject parent)
        {
            var text = Build.Text(name, parent);
            text.enabled = false;
            return text.gameObject.AddComponent<ReverseTextTimer>();
        }

        /// <summary>
        /// The daily window holds one quest item and five bonus days. The quest's reward value and
        /// icon sit under their own holder, which also goes to the item as rewardHolder. The reward
        /// button's label is a child of the button, and a click calls the quest item's
        /// OnTakeReward.
        /// </summary>
        static void DailyWindow(GameObject canvas)
        {
            var root = WindowRoot<DailyWindow>(canvas, "DailyWindow", WindowType.Daily, out var window);
            var quest = Build.UI<DailyQuestItemWithButton>("DailyQuest", root);
            // OnClick hands back the Button itself, which is why questBtn can be passed on as
            // takeRewardBtn and used as a parent below.
            var questBtn = Build.Button("QuestRewardBtn", quest.gameObject).OnClick(quest.OnTakeReward);
            var holder = Build.UI("QuestRewardHolder", quest.gameObject);
            quest.Set("questDescriptionText", Build.Text("QuestText", quest.gameObject))
                .Set("questProgressText", Build.Text("QuestProgress", quest.gameObject))
                .Set("questProgressFiller", Build.Fill("QuestFiller", quest.gameObject))
                .Set("questRewardValueText", Build.Text("QuestReward", holder))
                .Set("questRewardValueIcon", Build.Image("QuestRewardIcon", holder))
                .Set("takeRewardBtnText", Build.Text("QuestRewardBtnText", questBtn.gameObject))
                .Set("rewardHolder", holder)
                .Set("takeRewardBtn", questBtn)
                .Set("questRefreshTimer", Timer("QuestTimer", quest.gameObject));
            // Range(1, 5) builds days 1 through 5, so list index 0 is Day1 and index 4 is Day5.
            // The bonus timer is a child of the window, not of any one day.
            window.Set("dailyQuestItem", quest)
                .Set("dailyBonusItems", Enumerable.Range(1, 5).Select(day => DayItem(root, day)).ToList())
                .Set("bonusRefreshTimer", Timer("BonusTimer", root));
        }

        /// <summary>One day of the daily bonus; its checkmark is a "Taken" label so `screen` shows it.</summary>
        static DailyBonusItem DayItem(GameObject parent, int day)
        {
            // Every child name carries the day number, so the five items do not clash: day 2 gets
            // "Day2Icon", "Day2Glow", "Day2Btn" and so on. The glow, fader, checkmark and cooldown
            // fields take GameObjects, not components. A click on the day's button calls that
            // item's TakeBonus.
            var item = Build.UI<DailyBonusItem>("Day" + day, parent);
            var go = item.gameObject;
            return item.Set("day", day)
                .Set("dayCountText", Build.Text("Day" + day + "Text", go))
                .Set("bonusImage", Build.Image("Day" + day + "Icon", go))
                .Set("glowImg", Build.Image("Day" + day + "Glow", go).gameObject)
                .Set("faderImg", Build.Image("Day" + day + "Fader", go).gameObject)
                .Set("checkmarkImg", Build.Text("Day" + day + "Taken", go, "Taken").gameObject)
                .Set("cooldownImg", Build.Image("Day" + day + "Cooldown", go).gameObject)
                .Set("resourceCountText", Build.Text("Day" + day + "Reward", go))
                .Set("takeBonusBtn", Build.Button("Day" + day + "Btn", go).OnClick(item.TakeBonus));
        }

        /// <summary>The carousel's list: a ScrollRect whose SwipeScroller hands drags to the window.</summary>
        static ScrollRect Carousel(string name, GameObject root)
        {
            // The SwipeScroller sits on the list object, but its swipeControllerObj is the window
            // root passed in, not the list.
            var list = Build.UI<ScrollRect>(name, root);
            list.gameObject.AddComponent<SwipeScroller>().Set("swipeControllerObj", root);
            return list;
        }

        /// <summary>
        /// The skin carousel shows two SkinItems, A as the current skin and B as the next, both
        /// under the list's ScrollRect. The unlock price text and icon are children of the unlock
        /// button. selectedBtn gets no click handler here, while unlock and select call the
        /// window's UnlockSkin and SelectSkin. The scroll buttons are stored as GameObjects.
        /// </summary>
        static void SkinWindow(GameObject canvas)
        {
            var root = WindowRoot<SkinChangeWindow>(canvas, "SkinChangeWindow", WindowType.ChangeSkin, out var window);
            var list = Carousel("SkinList", root);
            var unlock = Build.Button("UnlockBtn", root).OnClick(window.UnlockSkin);
            window.Set("skinDescription", Build.Text("SkinDescription", root))
                .Set("skinProgress", Build.Text("SkinProgress", root))
                .Set("skinName", Build.Text("SkinName", root))
                .Set("unlockPrice", Build.Text("UnlockPrice", unlock.gameObject))
                .Set("unlockResourceIcon", Build.Image("UnlockIcon", unlock.gameObject))
                .Set("unlockBtn", unlock)
                .Set("selectBtn", Build.Button("SelectBtn", root).OnClick(window.SelectSkin))
                .Set("selectedBtn", Build.Button("SelectedBtn", root))
                .Set("leftScrollBtn", Build.Button("LeftBtn", root).OnClick(window.ScrollRight).gameObject)
                .Set("rightScrollBtn", Build.Button("RightBtn", root).OnClick(window.ScrollLeft).gameObject)
                .Set("skinListRect", list)
                .Set("currentSkinItem", SkinItem("SkinItemA", list.gameObject))
                .Set("nextSkinItem", SkinItem("SkinItemB", list.gameObject));
        }

        /// <summary>
        /// This method has the same name as the component type. In type positions such as the
        /// return type and Build.UI&lt;SkinItem&gt;, C# resolves the name to the type. The
        /// hierarchy is item → "Holder" → "Model": the holder's Transform becomes skinHolder, and
        /// the model object gets the SkinnedMeshRenderer.
        /// </summary>
        static SkinItem SkinItem(string name, GameObject parent)
        {
            var item = Build.UI<SkinItem>(name, parent);
            var holder = Build.Obj(name + "Holder", item.gameObject);
            return item.Set("lockedImage", Build.Image(name + "Lock", item.gameObject).gameObject)
                .Set("skinHolder", holder.transform)
                .Set("skinRenderer", Build.Obj(name + "Model", holder).AddComponent<SkinnedMeshRenderer>());
        }

        /// <summary>The track window opens as Achievements, the type StartWindow's track button asks for.</summary>
        static void TracksWindow(GameObject canvas)
        {
            // This mirrors the skin window, except that the scroll buttons are stored as Button
            // components rather than GameObjects. The two TrackItems are bare components with no
            // child objects.
            var root = WindowRoot<TracksWindow>(canvas, "TracksWindow", WindowType.Achievements, out var window);
            var list = Carousel("TrackList", root);
            var unlock = Build.Button("UnlockBtn", root).OnClick(window.UnlockTrack);
            window.Set("leftScrollBtn", Build.Button("LeftBtn", root).OnClick(window.ScrollRight))
                .Set("rightScrollBtn", Build.Button("RightBtn", root).OnClick(window.ScrollLeft))
                .Set("unlockResourceIcon", Build.Image("UnlockIcon", unlock.gameObject))
                .Set("unlockPriceText", Build.Text("UnlockPrice", unlock.gameObject))
                .Set("unlockBtn", unlock)
                .Set("selectBtn", Build.Button("SelectBtn", root).OnClick(window.SelectTrack))
                .Set("selectedBtn", Build.Button("SelectedBtn", root))
                .Set("trackDescription", Build.Text("TrackDescription", root))
                .Set("trackProgress", Build.Text("TrackProgress", root))
                .Set("trackName", Build.Text("TrackName", root))
                .Set("trackScrollRect", list)
                .Set("currentTrackItem", Build.UI<TrackItem>("TrackItemA", list.gameObject))
                .Set("nextTrackItem", Build.UI<TrackItem>("TrackItemB", list.gameObject));
        }

        /// <summary>
        /// The buttons live under a SettingsRoot holder, which becomes rootHolder. The background
        /// image is a sibling of that holder, directly under the window. The language button is
        /// wired to OpenLanguageWindow but not stored in any field. The language sub-window is
        /// built inside the holder and is the only entry in windowsOnScene.
        /// </summary>
        static void SettingsWindow(GameObject canvas)
        {
            var root = WindowRoot<SettingsWindow>(canvas, "SettingsWindow", WindowType.Settings, out var window);
            var holder = Build.UI("SettingsRoot", root);
            var music = Build.Button("MusicBtn", holder).OnClick(window.ToggleMusic);
            var sound = Build.Button("SoundBtn", holder).OnClick(window.ToggleSound);
            Build.Button("LanguageBtn", holder).OnClick(window.OpenLanguageWindow);
            window.Set("inMenuWindow", true)
                .Set("rootHolder", holder)
                .Set("background", Build.Image("SettingsBackground", root).gameObject)
                .Set("musicActiveText", Build.Text("MusicText", music.gameObject))
                .Set("soundActiveText", Build.Text("SoundText", sound.gameObject))
                .Set("musicBtn", TwoStates(music))
                .Set("sfxBtn", TwoStates(sound))
                .Set("tutorialBtn", Build.Button("TutorialBtn", holder))
                .Set("windowsOnScene", new List<GameObject> { LanguageWindow(holder, window) });
        }

        /// <summary>
        /// The two sprite names come from the button's name, so "MusicBtn" needs "MusicBtnOn" and
        /// "MusicBtnOff". myImg is the button's own Image, which Unity's GetComponent returns as
        /// null if Build.Button added none.
        /// </summary>
        static DoubleStateButton TwoStates(Button button) => button.gameObject.AddComponent<DoubleStateButton>()
            .Set("enabledSprite", Build.Sprite(button.name + "On"))
            .Set("disabledSprite", Build.Sprite(button.name + "Off"))
            .Set("myImg", button.GetComponent<Image>());

        /// <summary>The language sub-window: one button per language (LangEN, LangFR, ...), the mark, and a close button.</summary>
        static GameObject LanguageWindow(GameObject parent, SettingsWindow settings)
        {
            // The sub-window's content lives under LanguageRoot, which is passed as rootHolder.
            // The language buttons, the mark and the close button are all children of that root.
            var sub = Build.UI<SettingsSubWindow>("LanguageWindow", parent);
            var root = Build.UI("LanguageRoot", sub.gameObject);
            sub.Set("subWindowType", SettingSubWindowType.Language).Set("rootHolder", root);
            foreach (var language in Enum.GetValues<LanguageEnum>())
            {
                // TrimStart('_') strips every leading underscore. A value named "_EN" gives the
                // object name "LangEN" and the label "EN".
                var name = "Lang" + language.ToString().TrimStart('_');
                var button = Build.Button(name, root);
                button.gameObject.AddComponent<LanguageItem>()
                    .Set("languageID", language)
                    .Set("languageText", Build.Text(name + "Text", button.gameObject, language.ToString().TrimStart('_')))
                    .Set("defaultColor", Color.white)
                    .Set("selectedColor", new Color(1, 0.8f, 0.2f, 1));
            }
            // The mark is added after all the buttons and gets no fields set here.
            Build.UI<SelectedLanguageMark>("LanguageMark", root);
            // Closing the language list calls the SettingsWindow's OpenInitial, not a method of
            // the sub-window.
            Build.Button("LanguageCloseBtn", root).OnClick(settings.OpenInitial);
            return sub.gameObject;
        }

        /// <summary>
        /// The upgrade window is given a row prefab plus a content object for the rows. The window
        /// receives that content's RectTransform, read with GetComponent from what Build.UI
        /// created, and a VerticalLayoutGroup added to the same object, which stacks children
        /// vertically.
        /// </summary>
        internal static void UpgradeWindow(GameObject canvas)
        {
            var root = WindowRoot<BonusUpgradeWindow>(canvas, "BonusUpgradeWindow", WindowType.BonusUpgrade, out var window);
            var content = Build.UI("BonusList", root);
            window.Set("bonusItemPrefab", BonusItemPrefab())
                .Set("contentWrapper", content.GetComponent<RectTransform>())
                .Set("bonusListLayoutGroup", content.AddComponent<VerticalLayoutGroup>());
        }

        /// <summary>One row of the upgrade list: name, description, the upgrade button with its price, five level pips.</summary>
        static GameObject BonusItemPrefab()
        {
            // A click on UpgradeBtn calls UpgradeBonus on the BonusItem on the prefab root. The
            // price text and the resource icon are children of that button.
            var prefab = Engine.Prefab("BonusItem");
            prefab.AddComponent<RectTransform>();
            var item = prefab.AddComponent<BonusItem>();
            var button = Build.Button("UpgradeBtn", prefab).OnClick(item.UpgradeBonus);
            item.Set("bonusName", Build.Text("BonusName", prefab))
                .Set("bonusDescription", Build.Text("BonusDescription", prefab))
                .Set("bonusIcon", Build.Image("BonusIcon", prefab))
                .Set("bonusUpgradeBtn", button)
                .Set("bonusUpgradePriceText", Build.Text("UpgradePrice", button.gameObject))
                .Set("resourceIcon", Build.Image("UpgradeIcon", button.gameObject))
                .Set("bonusLevelItems", Enumerable.Range(1, 5).Select(level => LevelItem(prefab, level)).ToList());
            return prefab;
        }

        static BonusLevelItem LevelItem(GameObject parent, int level)
        {
            var item = Build.UI<BonusLevelItem>("Level" + level, parent);
            // The status Image is added to the pip object itself, while the glow and the time
            // label are child objects. statusColors holds three colours in this order: green,
            // amber, grey.
            return item.Set("statusImage", item.gameObject.AddComponent<Image>())
                .Set("statusColors", new List<Color> { new Color(0.2f, 0.8f, 0.2f, 1), new Color(1, 0.8f, 0.2f, 1), new Color(0.5f, 0.5f, 0.5f, 1) })
                .Set("glowImage", Build.Image("Level" + level + "Glow", item.gameObject))
                .Set("durationText", Build.Text("Level" + level + "Time", item.gameObject));
        }

        /// <summary>The sign-in window (a UIElement, not a Window): it shows itself after the first fade when not signed in.</summary>
        static void AuthenticationWindow(GameObject canvas)
        {
            // The sign-in UI sits under AuthRoot, which becomes rootHolder. The loading fader is
            // created with the false flag. None of the five buttons is given a click handler here,
            // and the email and password fields are TextMeshPro input fields.
            var go = Build.UI("AuthenticationWindow", canvas);
            var root = Build.UI("AuthRoot", go);
            go.AddComponent<AuthenticationWindow>()
                .Set("rootHolder", root)
                .Set("loadingFader", Build.Image("AuthLoading", root, false).gameObject)
                .Set("emailInput", Build.UI<TMP_InputField>("EmailInput", root))
                .Set("passInput", Build.UI<TMP_InputField>("PasswordInput", root))
                .Set("signInBtn", Build.Button("SignInBtn", root))
                .Set("signUpBtn", Build.Button("SignUpBtn", root))
                .Set("anonymBtn", Build.Button("AnonymousBtn", root))
                .Set("linkAnonymBtn", Build.Button("LinkBtn", root))
                .Set("unlinkAnonymBtn", Build.Button("UnlinkBtn", root));
        }
    }
}
