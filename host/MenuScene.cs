// Host: the MenuScene builder: UIManager, MasterAudio, AudioManager, WindowManager with its prefabs, and the UICanvas with the menu windows.
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using Drasarex.MB.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class MenuScene
    {
        public static void Create()
        {
            Shared();
            var canvas = Build.UI("UICanvas", (GameObject)null);
            canvas.tag = "UICanvas";
            canvas.AddComponent<Canvas>();
            StartWindow(canvas);
        }

        /// <summary>What both the menu and the game scene hold outside their canvas.</summary>
        public static void Shared()
        {
            UIManager();
            var audio = Build.Obj("MasterAudio");
            audio.AddComponent<MasterAudio>().Set("persistBetweenScenes", true);
            audio.AddComponent<PlaylistController>();
            Build.Obj("AudioManager").AddComponent<AudioManager>();
            Build.Obj("WindowManager").AddComponent<WindowManager>()
                .Set("topPanelPrefab", TopPanelPrefab())
                .Set("backgroundPrefab", BackgroundPrefab())
                .Set("unavailableButtonPrefab", UnavailablePrefab());
        }

        static void UIManager()
        {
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

        static GameObject TopPanelPrefab()
        {
            var prefab = Engine.Prefab("TopPanel");
            prefab.AddComponent<RectTransform>();
            var back = Build.Button("BackBtn", prefab);
            prefab.AddComponent<TopPanel>();
            return prefab;
        }

        static GameObject BackgroundPrefab()
        {
            var prefab = Engine.Prefab("Background");
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<Image>();
            return prefab;
        }

        static GameObject UnavailablePrefab()
        {
            var prefab = Engine.Prefab("UnavailablePanel");
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<UnavailablePanel>();
            return prefab;
        }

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
    }
}
