// Host: the PreGameScene builder: Loader (ProgressBar, Fader), DB with the sheets, asset, sign-in, analytics, ads, notifications and debug managers.
using System.Collections.Generic;
using com.adjust.sdk;
using Drasarex.MB.Analytics;
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using Drasarex.MB.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class PreGameScene
    {
        /// <summary>
        /// Components are added in the order their start-up depends on, as the notes at the canvas
        /// and the Authentication object show, so moving a block can change which component wakes
        /// first and which subscriptions exist when an event is first raised.
        /// </summary>
        public static void Create()
        {
            // The loader's canvas is made first so its Fader wakes before Loader.Awake starts the first fade.
            var canvas = Build.UI("LoaderCanvas", (GameObject)null);
            canvas.AddComponent<Canvas>();
            var progress = Build.UI("ProgressBar", canvas);
            var holder = Build.UI("ProgressHolder", progress, false);
            var textHolder = Build.UI("ProgressTextHolder", holder, false);
            // Each Set names one of ProgressBar's fields and returns the component, so the calls
            // chain; the value and percent texts sit under the text holder, while the filler and
            // loading texts sit under the bar's holder.
            progress.AddComponent<ProgressBar>()
                .Set("progressFiller", Build.Fill("ProgressFiller", holder))
                .Set("progressValue", Build.Text("ProgressValue", textHolder))
                .Set("loadingText", Build.Text("LoadingText", holder))
                .Set("loadingTextDots", Build.Text("LoadingTextDots", holder))
                .Set("loadingContentText", Build.Text("LoadingContentText", textHolder))
                .Set("progressTextHolder", textHolder)
                .Set("progressHolder", holder);
            var faderObj = Build.UI("LoaderFader", canvas);
            // The fader moves between opaque black (alpha 1) and clear black (alpha 0), so the
            // screen is covered at one end of a fade and shown at the other.
            var fader = faderObj.AddComponent<Fader>()
                .Set("faderImg", faderObj.AddComponent<Image>())
                .Set("fadeInColor", new Color(0, 0, 0, 1))
                .Set("fadeOutColor", new Color(0, 0, 0, 0));

            var loader = Build.Obj("Loader");
            // Loader gets the same ProgressBar and Fader built above. The canvas is then moved
            // under Loader with worldPositionStays false, so it keeps its local layout under the
            // new parent.
            loader.AddComponent<Loader>().Set("progressBar", progress.GetComponent<ProgressBar>()).Set("fader", fader);
            canvas.transform.SetParent(loader.transform, false);
            loader.AddComponent<Clock>();

            var db = Build.Obj("DB");
            // The sheets are put on the object before DB is added, so they are already there when
            // DB's component starts up.
            Build.Sheets(db);
            db.AddComponent<DB>();

            // Assets come from the local source, and the skin and track lists are built in code by
            // Skins and Tracks below.
            Build.Obj("AssetBundlesManager").AddComponent<AssetBundlesManager>()
                .Set("FileSource", AssetBundlesSource.Local)
                .Set("customSkinData", Skins())
                .Set("customTrackData", Tracks());

            // AuthenticationManager's OnEnable subscribes before FirebaseManager's Awake raises OnFirebaseInited.
            var auth = Build.Obj("Authentication");
            auth.AddComponent<AuthenticationManager>().Set("checkLogIn", true);
            // FirebaseManager is added after AuthenticationManager, so the subscription noted
            // above is already in place.
            auth.AddComponent<FirebaseManager>();
            auth.AddComponent<FirebaseDBManager>();

            var analytics = Build.Obj("Analytics");
            analytics.AddComponent<AnalyticsManager>();
            analytics.AddComponent<UnityAnalyticsSender>();
            analytics.AddComponent<AdjustAnalyticsSender>();
            analytics.AddComponent<AdvertisementManager>();

            var adjust = Build.Obj("Adjust");
            // The Adjust settings run in the sandbox environment and are handed to
            // AdjustManualStarter, which holds them.
            var settings = adjust.AddComponent<Adjust>();
            settings.appToken = "host-app-token";
            settings.environment = AdjustEnvironment.Sandbox;
            adjust.AddComponent<AdjustManualStarter>().Set("adjust", settings);

            Build.Obj("NotificationManager").AddComponent<NotificationManager>();
            Build.Obj("SRDebugger").AddComponent<SRDebugerInit>();
        }

        /// <summary>The skins, with blank placeholder art: the default, one to buy, the daily-bonus one and one won by a quest.</summary>
        static SkinDataAsset Skins()
        {
            // ScriptableObject instances are made through CreateInstance rather than a
            // constructor.
            var asset = ScriptableObject.CreateInstance<SkinDataAsset>();
            asset.name = "SkinDataAsset";
            // Ids run 1 to 4, and only Rocker has a price (20 Crystal). Golden and Digger cost 0
            // because they come from the daily bonus and the daily quest.
            asset.skinData = new List<SkinData>
            {
                Skin(1, "Classic", ResourceType.Crystal, 0, TakenType.Purchasable),
                Skin(2, "Rocker", ResourceType.Crystal, 20, TakenType.Purchasable),
                Skin(3, "Golden", ResourceType.Crystal, 0, TakenType.DailyBonus),
                Skin(4, "Digger", ResourceType.Crystal, 0, TakenType.DailyQuest),
            };
            return asset;
        }

        /// <summary>
        /// Each skin gets a material and an empty mesh named after it; Player.Start puts these on
        /// its renderer. The quest goes into _questData through Set.
        /// </summary>
        static SkinData Skin(int id, string name, ResourceType currency, int price, TakenType taken) =>
            new SkinData { id = id, name = name, skinMaterial = Build.Material(name), skinMesh = new Mesh { name = name }, previewScale = 1f, priceCurrency = currency, priceValue = price, takenType = taken }
                .Set("_questData", Quest(taken));

        static TrackDataAsset Tracks()
        {
            var asset = ScriptableObject.CreateInstance<TrackDataAsset>();
            asset.name = "TrackDataAsset";
            // Track ids start at 101 and prices are in Rhythm; only Groove costs 30.
            asset.trackData = new List<TrackData>
            {
                Track(101, "Opening", ResourceType.Rhythm, 0, TakenType.Purchasable),
                Track(102, "Groove", ResourceType.Rhythm, 30, TakenType.Purchasable),
                Track(103, "Gold Rush", ResourceType.Rhythm, 0, TakenType.DailyBonus),
                Track(104, "Deep Beat", ResourceType.Rhythm, 0, TakenType.DailyQuest),
            };
            return asset;
        }

        /// <summary>
        /// The preview clip takes the track's name with a suffix, so "Groove" gets "Groove
        /// (preview)". As with skins, only the DailyQuest entry gets a filled quest.
        /// </summary>
        static TrackData Track(int id, string name, ResourceType currency, int price, TakenType taken) =>
            new TrackData { id = id, name = name, track = new AudioClip { name = name }, previewTrack = new AudioClip { name = name + " (preview)" }, priceCurrency = currency, priceValue = price, takenType = taken }
                .Set("_questData", Quest(taken));

        /// <summary>Quest-won items unlock after destroying platforms; the others have an empty quest, as an unset inspector field.</summary>
        static DailyQuestData Quest(TakenType taken) => taken == TakenType.DailyQuest
            ? new DailyQuestData { QuestType = QuestType.DestroyPlatform, QuestTarget = 10, Description = "ID_QUEST_DESTROY_PLATFORMS", QuestProgressTitle = "ID_QUEST_PROGRESS" }
            : new DailyQuestData();
    }
}
