// Host: the GameScene builder: camera, the Player, the world (platforms with their chests and push level markers, spawner, pickups, dead zone), the game's managers, the HUD, the charge meters and the end-of-run screens, the chest round and the boss level, the TutorialManager and its hints, the pause and upgrade windows.
using System.Collections.Generic;
using System.Linq;
using Drasarex.MB.Core;
using Drasarex.MB.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class GameScene
    {
        /// <summary>Objects wake in the order made: the Player's session and the systems that hear GameManager's first zone come before GameManager.</summary>
        public static void Create()
        {
            MenuScene.Shared();
            Build.Obj("CanvasCamera").tag = "CanvasCamera";

            var holder = Build.Obj("CameraHolder");
            holder.transform.position = new Vector3(0, -3.2f, -10);
            var cameraObj = Build.Obj("MainCamera", holder);
            cameraObj.tag = "MainCamera";
            var camera = cameraObj.AddComponent<Camera>();
            var follower = cameraObj.AddComponent<CameraFollower>().Set("cameraHolder", holder.transform);

            Tutorial();
            var player = Player();
            follower.Set("target", player.gameObject);

            Build.Obj("InGameColorManager").AddComponent<InGameColorManager>()
                .Set("initialPreset", ScriptableObject.CreateInstance<MediaPreset>())
                .Set("backgroundMat", Build.Material("Background"))
                .Set("platformsMaterial", Build.Material("Platforms"))
                .Set("destructableMaterial", Build.Material("Destructable"))
                .Set("fracturedDestructableMaterial", Build.Material("FracturedDestructable"))
                .Set("fracturedPlatformMaterial", Build.Material("FracturedPlatform"));
            Build.Obj("ResourceSpawnController").AddComponent<ResourceSpawnController>()
                .Set("rhythmPooler", Pooler("RhythmPooler", 4, RhythmPrefab()))
                .Set("rhythmFlyPooler", Pooler("RhythmFlyPooler", 4, FlyPrefab<RhythmFly>("RhythmFly")))
                .Set("heartPooler", Pooler("HeartPooler", 3, FlyPrefab<HeartFly>("HeartFly")));
            WorldSpawner();

            var gameManager = Build.Obj("GameManager").AddComponent<GameManager>().Set("mainCamera", camera).Set("player", player);

            var comboCanvas = Canvas("ComboCanvas");
            comboCanvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
            Combo(comboCanvas);
            HeartView(comboCanvas);
            var rhythm = Build.UI("RhythmCounterView", comboCanvas);
            var rhythmRoot = Build.UI("RhythmRoot", rhythm);
            var rhythmCount = Build.Text("RhythmCount", rhythmRoot, "0");
            rhythmCount.tag = "RhythmCounter";
            rhythm.AddComponent<RhythmCounterView>().Set("rootHolder", rhythmRoot).Set("counterText", rhythmCount);

            DeadZone(holder.transform);

            var inGame = Canvas("InGameCanvas");
            gameManager.Set("inGameCanvas", inGame).Set("comboCanvas", comboCanvas);
            Build.Image("InputPanel", inGame).gameObject.AddComponent<InputReader>();
            Build.Button("PauseBtn", inGame).onClick.AddListener(gameManager.ToPauseWindow);
            Build.Obj("CounterManager").AddComponent<CounterManager>()
                .Set("bonusCounterItemPrefab", CounterItemPrefab())
                .Set("bonusCountersHolder", Build.UI("BonusCounters", inGame).transform);
            var notification = ScalerText("Notification", inGame);
            Build.Obj("GameNotifications").AddComponent<GameNotifications>()
                .Set("notificationField", notification)
                .Set("defaultTextMaterial", Build.Material("Notification"))
                .Set("slowdownNotification", Notification("Slow down"))
                .Set("inverseNotification", Notification("Inverse"))
                .Set("multiplyNotification", Notification("Multiply"))
                .Set("destructableNotification", Notification("Destruction"))
                .Set("perfectNotification", Notification("Perfect"));

            var score = Build.UI("ScoreUI", inGame);
            var scoreRoot = Build.UI("ScoreRoot", score);
            score.AddComponent<ScoreUI>().Set("rootHolder", scoreRoot).Set("counterText", Build.Text("Score", scoreRoot, "0"));
            LevelPanel(inGame);
            ChargeMeters(inGame);
            Hints(inGame);
            Retry(inGame);
            var over = Build.UI("GameOver", inGame);
            var mask = Build.Image("GameOverMask", over);
            mask.material = Build.Material("GameOverMask");
            over.AddComponent<GameOver>()
                .Set("gameOverText", Build.Text("GameOverText", over))
                .Set("textMaskImage", mask)
                .Set("mask", mask.gameObject.AddComponent<Mask>())
                .Set("startColor", Color.white)
                .Set("endColor", Color.clear)
                .Set("textPrintDelay", 0.1f)
                .Set("maskOffsetSpeed", 1f);
            var faderObj = Build.UI("InGameFader", inGame);
            faderObj.tag = "InGameFader";
            var fader = faderObj.AddComponent<Fader>()
                .Set("faderImg", faderObj.AddComponent<Image>())
                .Set("fadeInColor", Color.black)
                .Set("fadeOutColor", Color.clear)
                .Set("isIngameFader", true);
            EndGameScreen(inGame, fader);
            BonusLevel(inGame);
            BossLevel(inGame);

            var ui = Canvas("UICanvas");
            ui.tag = "UICanvas";
            PauseWindow(ui);
            MenuScene.UpgradeWindow(ui);
        }

        static GameObject Canvas(string name)
        {
            var canvas = Build.UI(name, (GameObject)null);
            canvas.AddComponent<Canvas>();
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
            return canvas;
        }

        static T Tween<T>(GameObject go) where T : UITweener
        {
            var tween = go.AddComponent<T>();
            tween.duration = 0.2f;
            tween.enabled = false;
            return tween;
        }

        /// <summary>A text that pops in with a TweenScale (TextScaler).</summary>
        static TextMeshProUGUI ScalerText(string name, GameObject parent)
        {
            var text = Build.Text(name, parent);
            Tween<TweenScale>(text.gameObject);
            text.gameObject.AddComponent<TextScaler>();
            return text;
        }

        static Pooler Pooler(string name, float size, GameObject prefab) =>
            Build.Obj(name).AddComponent<Pooler>().Set("poolerName", name).Set("maxPoolSize", size).Set("objectToPool", new List<GameObject> { prefab });

        /// <summary>The character: tagged Player with its collider; its animator (on a child, with PlayerAnimationHandler) hops, kicks on a layer of its own, and plays the chest round (the chest falls, kicks, the OpenChest trigger).</summary>
        static Player Player()
        {
            var go = Build.Obj("Player");
            go.tag = "Player";
            go.transform.position = new Vector3(-4, 0, 0);
            var body = go.AddComponent<BoxCollider>();
            body.center = new Vector3(0, 0.5f, 0);
            body.size = new Vector3(0.8f, 1, 0.8f);
            var model = Build.Obj("PlayerModel", go);
            var animator = model.AddComponent<Animator>();
            var controller = Build.Controller("Player", "Idle",
                ("Idle", 1f, "Idle", null),
                ("Jump", 1f, "Idle", null),
                ("Hit", 0.3f, null, new[] { (0.1f, "PlatformHit") }),
                ("Fail_Kick", 0.3f, null, new[] { (0.1f, "FailKick") }),
                ("PickaxeSwing", 0.5f, null, new[] { (0f, "PickaxePicked") }),
                ("ChestFall", 1f, "ChestIdle", new[] { (0f, "ChestFall"), (1f, "ChestFallEnd") }),
                ("ChestIdle", 1f, "ChestIdle", null),
                ("ChestHit", 0.3f, "ChestIdle", new[] { (0.1f, "ChestHit"), (0.3f, "ChestHitEnd") }),
                ("ChestOpen", 1.5f, null, new[] { (0.3f, "ChestOpen"), (1f, "ChestOpenEnd") }));
            controller.triggers["OpenChest"] = "ChestOpen";
            controller.layers.Add("Kick");
            controller.states["Hit"].layer = controller.states["Fail_Kick"].layer = controller.states["PickaxeSwing"].layer = 1;
            animator.runtimeAnimatorController = controller;
            model.AddComponent<PlayerAnimationHandler>();
            return go.AddComponent<Player>().Set("animator", animator).Set("skinRenderer", model.AddComponent<SkinnedMeshRenderer>()).Set("platformLayers", (LayerMask)(1 << 9)).Set("bombLayers", (LayerMask)(1 << 10));
        }

        /// <summary>The spawner, three platforms under the player 7 apart, the platform poolers and the bonus schedule.</summary>
        static void WorldSpawner()
        {
            pushLevelPrefab = PushLevelPrefab();
            var existing = new List<Platform>();
            for (int i = 0; i < 3; i++)
            {
                var platform = Platform(Build.Obj("Platform"), PlatformTypeEnum.Normal);
                platform.transform.position = new Vector3(0, -7 * i, 0);
                existing.Add(platform);
            }
            var origin = Build.Obj("PlatformsOrigin");
            origin.transform.position = new Vector3(0, -14, 0);
            var spawner = Build.Obj("WorldSpawner");
            spawner.AddComponent<WorldSpawner>()
                .Set("existingPlatforms", existing)
                .Set("platformsOrigin", origin.transform)
                .Set("platformPooler", Pooler("PlatformPooler", 6, Platform(Engine.Prefab("Platform"), PlatformTypeEnum.Normal).gameObject))
                .Set("inversePlatformPooler", Pooler("InversePlatformPooler", 6, Platform(Engine.Prefab("InversePlatform"), PlatformTypeEnum.Inverse).gameObject))
                .Set("dodgingPlatformPooler", Pooler("DodgingPlatformPooler", 6, Platform(Engine.Prefab("DodgingPlatform"), PlatformTypeEnum.Dodging).gameObject))
                .Set("pushPlatformsLevelPooler", Pooler("PushPlatformsLevelPooler", 6, pushLevelPrefab))
                .Set("specialZoneController", spawner.AddComponent<SpecialZoneController>().Set("bonusParticlesMat", Build.Material("BonusParticles")));
        }

        /// <summary>A platform: solid side parts 20 wide on layer 9 and the breakable middle, with its chest, destruction and highlight animators; part tops at the platform's y. A push takes one level (one unit of height) off a push platform.</summary>
        static Platform Platform(GameObject go, PlatformTypeEnum type)
        {
            var platform = go.AddComponent<Platform>().Set("platformType", type);
            var middle = Part<DestructablePlatform>("Middle", platform, 1f, PlatformPartTypeEnum.Destructable);
            var bonusObj = Build.Obj("Bonus", go);
            var chest = Build.Obj("Chest", bonusObj);
            chest.AddComponent<Animator>().runtimeAnimatorController = Build.Controller("Chest", "Idle", ("Idle", 1f, "Idle", null), ("Open", 0.5f, null, null));
            var bonus = bonusObj.AddComponent<BonusObject>()
                .Set("colliderObj", Build.Obj("ChestCollider", bonusObj))
                .Set("bonusModel", chest)
                .Set("chestAnimatorHandler", chest.AddComponent<ChestAnimatorHandler>())
                .Set("chestOpenParticles", Build.Obj("ChestParticles", bonusObj).AddComponent<ParticleSystem>())
                .Set("destructableScript", new List<DestructablePlatform> { middle });
            var destruction = Build.Obj("Destruction", middle.gameObject, false).AddComponent<Animator>();
            destruction.runtimeAnimatorController = Build.Controller("PlatformDestruction", "Destroy", ("Destroy", 0.5f, null, null));
            var highlight = Build.Obj("Highlight", middle.gameObject);
            highlight.AddComponent<MeshRenderer>();
            middle.Set("BonusObject", bonus)
                .Set("destructionAnimator", destruction)
                .Set("highlightAnimator", highlight.AddComponent<Animator>())
                .Set("hitParticles", Build.Obj("HitParticles", middle.gameObject).AddComponent<ParticleSystem>())
                .Set("highlightMaterial", Build.Material("Highlight"))
                .Set("pushSpeed", 1f)
                .Set("pushPlatformLevelPrefab", pushLevelPrefab)
                .Set("pushPlatformImagePrimaryScale", Vector3.one)
                .Set("pushPlatformImageSecondaryScale", new Vector3(0.8f, 0.8f, 1))
                .Set("defaultMaterial", Build.Material("Destructable"));
            return platform
                .Set("leftPlatform", Part<IndestructablePlatform>("Left", platform, 20f, PlatformPartTypeEnum.Indestructable))
                .Set("rightPlatform", Part<IndestructablePlatform>("Right", platform, 20f, PlatformPartTypeEnum.Indestructable))
                .Set("middlePlatform", middle);
        }

        static T Part<T>(string name, Platform platform, float width, PlatformPartTypeEnum type) where T : PlatformPart
        {
            var go = Build.Obj(name, platform.gameObject);
            go.layer = 9;
            go.transform.localScale = new Vector3(width, 1, 1);
            go.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
            var part = go.AddComponent<T>()
                .Set("platformPartType", type)
                .Set("myRenderer", go.AddComponent<MeshRenderer>())
                .Set("destructionParticles", Build.Obj("Particles", go).AddComponent<ParticleSystem>());
            part.Platform = platform;
            return part;
        }

        static GameObject RhythmPrefab()
        {
            var prefab = Engine.Prefab("Rhythm");
            var trigger = prefab.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(2, 2, 1);
            prefab.AddComponent<RhythmObject>()
                .Set("tweenScale", Tween<TweenScale>(prefab))
                .Set("resourceType", ResourceType.Rhythm)
                .Set("gainCount", 1)
                .Set("colliderObj", trigger);
            return prefab;
        }

        /// <summary>A pickup that flies across the combo canvas (RhythmFly, HeartFly).</summary>
        static GameObject FlyPrefab<T>(string name) where T : ResourceObject
        {
            var prefab = Engine.Prefab(name);
            prefab.AddComponent<RectTransform>();
            var fly = prefab.AddComponent<T>()
                .Set("flyParticle", Build.Obj("Particles", prefab).AddComponent<ParticleSystem>())
                .Set("flySpeed", 4000f)
                .Set("scaleCurve", AnimationCurve.Linear(0, 1, 1, 1))
                .Set("ResourceImage", prefab.AddComponent<Image>());
            if (fly is HeartFly heart) heart.Set("flyTrail", prefab.AddComponent<TrailRenderer>());
            return prefab;
        }

        /// <summary>The combo meter: filler, timer with its dividers, the multiplier and combo texts; one level per ComboTime entry and one more.</summary>
        static void Combo(GameObject canvas)
        {
            var combo = Build.UI("Combo", canvas);
            var timer = Build.UI("ComboTimer", combo);
            ((RectTransform)timer.transform).sizeDelta = new Vector2(600, 20);
            var divider = Engine.Prefab("Divider");
            divider.AddComponent<RectTransform>();
            divider.AddComponent<Animator>().runtimeAnimatorController = Build.Controller("Divider", "Appear", ("Appear", 0.2f, null, null), ("Disappear", 0.2f, null, null));
            var style = ScriptableObject.CreateInstance<ComboLevelStyle>();
            style.fontAsset = ScriptableObject.CreateInstance<TMP_FontAsset>();
            style.textColor = Color.white;
            style.textMat = Build.Material("Combo");
            combo.AddComponent<ComboManager>()
                .Set("comboLevelList", Enumerable.Range(0, 4).Select(i => new ComboLevel { ComboType = (ComboTypeEnum)i, comboTextStyle = style, platformCountStyle = style, multiplierStyle = style }).ToList())
                .Set("comboFiller", Build.Image("ComboFiller", combo))
                .Set("comboMultiplierTextScaler", ScalerText("ComboMultiplier", combo).GetComponent<TextScaler>())
                .Set("comboTextScaler", ScalerText("ComboText", combo).GetComponent<TextScaler>())
                .Set("timerFillerScaleTween", Tween<TweenScale>(timer))
                .Set("timerFillerAlphaTween", Tween<TweenAlphaUI>(timer))
                .Set("dividerPrefab", divider);
        }

        /// <summary>The heart meter; its animator's HeartBroken clip ends with the StartOnHeartBroken event.</summary>
        static void HeartView(GameObject canvas)
        {
            var heart = Build.UI("HeartView", canvas);
            var animator = heart.AddComponent<Animator>();
            animator.runtimeAnimatorController = Build.Controller("Heart", "Heart", ("Heart", 1f, "Heart", null), ("HeartBroken", 0.5f, null, new[] { (0.5f, "StartOnHeartBroken") }));
            var root = Build.UI("HeartRoot", heart);
            heart.AddComponent<HeartView>()
                .Set("rootHolder", root)
                .Set("heartImgFiller", Build.Image("HeartFill", root))
                .Set("heartFrameImage", Build.Image("HeartFrame", root))
                .Set("scaleTween", Tween<TweenScale>(root))
                .Set("gameOverTargetScale", new Vector3(2, 2, 2))
                .Set("anim", animator);
        }

        /// <summary>The worm: its body (this transform) comes down from above the player and follows the camera holder; the mouth plays on the OpenMouth layer.</summary>
        static void DeadZone(Transform cameraHolder)
        {
            var start = new Vector3(0, 14, 0);
            var worm = Build.Obj("DeadZone");
            worm.transform.position = start;
            worm.transform.localScale = new Vector3(12, 4, 1);
            worm.AddComponent<MeshRenderer>();
            worm.AddComponent<BoxCollider>().isTrigger = true;
            var mouth = worm.AddComponent<Animator>();
            var controller = Build.Controller("Worm", "OpenMouth", ("OpenMouth", 1f, null, null), ("Fatality", 1f, null, null), ("FakeFatality", 1f, "OpenMouth", null));
            controller.layers.Add("OpenMouth");
            foreach (var state in controller.states.Values) state.layer = 1;
            mouth.runtimeAnimatorController = controller;
            worm.AddComponent<DeadZone>()
                .Set("myBody", worm.transform)
                .Set("followTarget", cameraHolder)
                .Set("deadZoneAnimator", mouth)
                .Set("startPosition", start)
                .Set("targetPosition", new Vector3(0, 2, 0))
                .Set("normalColor", Color.white)
                .Set("dangerColor", new Color(1, 0, 0, 1))
                .Set("deadZoneMat", Build.Material("DeadZone"));
        }

        static GameObject CounterItemPrefab()
        {
            var prefab = Engine.Prefab("BonusCounter");
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<BonusCounterItem>().Set("bonusImage", Build.Image("BonusImage", prefab)).Set("bonusCounterText", Build.Text("BonusCounterText", prefab));
            return prefab;
        }

        static GameObject pushLevelPrefab;

        /// <summary>A push platform's level marker: a trigger the Player passes through as the platform is pushed down.</summary>
        static GameObject PushLevelPrefab()
        {
            var prefab = Engine.Prefab("PushPlatformLevel");
            prefab.AddComponent<BoxCollider>().isTrigger = true;
            prefab.AddComponent<PushPlatformLevel>().Set("levelImage", Build.Obj("LevelImage", prefab));
            return prefab;
        }

        /// <summary>The charge meters: the push meter (push platforms), the safe-zone slider (Dodging_Push zones) and the slow-down timer over the Player.</summary>
        static void ChargeMeters(GameObject canvas)
        {
            var push = Build.UI("PushTimeFiller", canvas);
            var pushRoot = Build.UI("PushRoot", push);
            var mask = Build.Image("PushMask", pushRoot);
            var trail = Build.UI("PushTrail", pushRoot);
            push.AddComponent<PushTimeFiller>()
                .Set("rootHolder", pushRoot)
                .Set("timerAlphaTween", Tween<TweenAlphaUI>(pushRoot))
                .Set("maskAlphaTween", Tween<TweenAlphaUI>(mask.gameObject))
                .Set("scaleTween", Tween<TweenScale>(pushRoot))
                .Set("trailHolder", trail)
                .Set("trailParticles", trail.AddComponent<ParticleSystem>())
                .Set("filler", Build.Fill("PushFiller", pushRoot))
                .Set("safeZoneFiller", Build.Fill("PushSafeZone", pushRoot))
                .Set("imageMask", mask);

            var slider = Build.UI("SafeZoneSlider", canvas);
            var sliderRoot = Build.UI("SliderRoot", slider);
            var area = Build.UI("SliderArea", sliderRoot);
            ((RectTransform)area.transform).sizeDelta = new Vector2(800, 60);
            slider.AddComponent<SafeZoneSlider>()
                .Set("rootHolder", sliderRoot)
                .Set("alphaTween", Tween<TweenAlphaUI>(sliderRoot))
                .Set("slider", Build.UI<Slider>("Slider", sliderRoot))
                .Set("safeZone", (RectTransform)Build.UI("SafeZone", area).transform)
                .Set("fullSliderArea", (RectTransform)area.transform);

            var timer = Build.UI("PowerUpTimer", canvas);
            timer.AddComponent<PowerUpTimer>()
                .Set("timerImage", Build.Fill("PowerUpFill", timer))
                .Set("reverseTimerImage", Build.Fill("PowerUpReverseFill", timer))
                .Set("rectTransform", (RectTransform)timer.transform)
                .Set("parentCanvas", canvas.GetComponent<Canvas>())
                .Set("startColor", Color.white)
                .Set("endColor", new Color(1, 0, 0, 1));
        }

        static NotificationItem Notification(string text) => new NotificationItem { notificationText = text, textMaterial = Build.Material(text) };

        /// <summary>Level progress: "Level N" and "Level N+1" around one zone item per zone.</summary>
        static void LevelPanel(GameObject canvas)
        {
            var panel = Build.UI("LevelPanel", canvas);
            var root = Build.UI("LevelRoot", panel);
            var zones = Build.UI("Zones", root);
            var zoneItem = Engine.Prefab("ZoneItem");
            zoneItem.AddComponent<RectTransform>();
            zoneItem.AddComponent<ZoneItem>()
                .Set("zoneTypeImage", Build.Image("ZoneType", zoneItem))
                .Set("zoneTypeOutlineImage", Build.Image("ZoneOutline", zoneItem))
                .Set("notCompletedImage", Build.Image("ZoneNotCompleted", zoneItem))
                .Set("tweenScale", Tween<TweenScale>(zoneItem));
            panel.AddComponent<LevelPanel>()
                .Set("rootHolder", root)
                .Set("zoneItemPrefab", zoneItem)
                .Set("currentLevelItem", LevelItem("LevelCurrent", zones))
                .Set("nextLevelItem", LevelItem("LevelNext", zones))
                .Set("maxCompleteZoneImg", Build.Image("MaxZone", root))
                .Set("maxCompleteZoneImgBack", Build.Image("MaxZoneBack", root))
                .Set("levelZoneItems", zones.transform);
        }

        static LevelItem LevelItem(string name, GameObject parent)
        {
            var item = Build.UI(name + "Item", parent);
            return item.AddComponent<LevelItem>().Set("levelText", Build.Text(name, item));
        }

        /// <summary>The continue offer: its countdown runs on unscaled time (the window stops the game's time); a tap on the background (SkipBtn) skips it.</summary>
        static void Retry(GameObject canvas)
        {
            var retry = Build.UI("RetryWindow", canvas);
            var root = Build.UI("RetryRoot", retry);
            var skip = Build.Button("SkipBtn", root);
            var main = Build.UI("RetryMain", root);
            var buy = Build.UI("RetryBuy", root, false);
            var window = retry.AddComponent<RetryWindow>()
                .Set("rootHolder", root)
                .Set("tapToText", Build.Text("RetryTapTo", root))
                .Set("retryMainHolder", main)
                .Set("reverseGraphicsTimer", Build.Fill("RetryTimer", main).gameObject.AddComponent<ReverseGraphicsTimer>().Set("isUnscaled", true))
                .Set("resourceImage", Build.Image("RetryResource", main))
                .Set("retryCost", Build.Text("RetryCost", main))
                .Set("watchVideoBtn", Build.Button("WatchVideoBtn", main))
                .Set("payForContinueBtn", Build.Button("PayBtn", main))
                .Set("retryBuyHolder", buy)
                .Set("toRetryText", Build.Text("RetryToRetry", buy))
                .Set("counterText", Build.Text("RetryCounter", buy));
            skip.onClick.AddListener(window.OnFaderTap);
        }

        /// <summary>The result screen with its buttons and the double-the-rhythm button (shown with it).</summary>
        static void EndGameScreen(GameObject canvas, Fader fader)
        {
            var end = Build.UI("EndGameScreen", canvas);
            var root = Build.UI("EndRoot", end);
            var levelHolder = Build.UI("EndLevelHolder", root);
            var doubleObj = Build.UI("DoubleResource", root);
            var doubleRoot = Build.UI("DoubleRoot", doubleObj);
            doubleObj.AddComponent<DoubleResourceBtn>()
                .Set("rootHolder", doubleRoot)
                .Set("doubleResourceBtn", Build.Button("DoubleBtn", doubleRoot))
                .Set("glowImage", Build.Image("DoubleGlow", doubleRoot));
            end.AddComponent<EndGameScreen>()
                .Set("rootHolder", root)
                .Set("scoreCountText", Build.Text("EndScore", root))
                .Set("progressText", Build.Text("EndProgress", root))
                .Set("levelCountText", Build.Text("EndLevel", levelHolder))
                .Set("completedLevelHolder", levelHolder)
                .Set("resourceMultiplierText", Build.Text("EndMultiplier", root, "x2"))
                .Set("doubleResourceActivatedText", Build.Text("EndDoubled", root, "Doubled").gameObject)
                .Set("counterText", Build.Text("EndRhythm", root))
                .Set("fader", fader)
                .Set("multipliedResourceCountColor", new Color(1, 0.8f, 0, 1))
                .Set("defaultResourceCountColor", Color.white)
                .Set("defaultMultiplierColor", Color.white)
                .Set("playBtn", Build.Button("PlayAgainBtn", root))
                .Set("upgradesBtn", Build.Button("EndUpgradesBtn", root))
                .Set("homeBtn", Build.Button("HomeBtn", root));
        }

        /// <summary>The chest round (made after GameManager, which hears the chest's end before the run ends): its countdown and tap particles; the bonus platform (ground on the platform layer, no platform part) and the chest with its controller and animator.</summary>
        static void BonusLevel(GameObject canvas)
        {
            var bonus = Build.UI("BonusLevel", canvas);
            var root = Build.UI("BonusRoot", bonus);
            var tap = Build.UI("TapParticles", bonus);
            var platform = Engine.Prefab("BonusPlatform");
            platform.layer = 9;
            var ground = platform.AddComponent<BoxCollider>();
            ground.center = new Vector3(0, -0.5f, 0);
            ground.size = new Vector3(20, 1, 1);
            bonus.AddComponent<BonusLevelManager>()
                .Set("rootHolder", root)
                .Set("timerText", Build.Text("BonusTimer", root))
                .Set("bonusPlatformPrefab", platform)
                .Set("tapParticlesHolder", (RectTransform)tap.transform)
                .Set("tapParticles", tap.AddComponent<ParticleSystem>())
                .Set("chestPrefab", ChestPrefab());
        }

        /// <summary>The chest: its clips, the particles, and the rhythm that flies from it to the counter once it opens.</summary>
        static GameObject ChestPrefab()
        {
            var chest = Engine.Prefab("Chest");
            chest.AddComponent<Animator>().runtimeAnimatorController = Build.Controller("Chest", "Idle",
                ("Idle", 1f, "Idle", null), ("Fall", 0.5f, "Idle", null), ("Hit", 0.2f, "Idle", null), ("Open", 1f, null, null));
            var rhythm = Build.Obj("ChestRhythm", chest).AddComponent<ParticleSystem>();
            var main = rhythm.main;
            main.startLifetimeMultiplier = 1f;
            main.startDelayMultiplier = 0.5f;
            var fly = Build.UI("ChestRhythmFly", chest);
            fly.AddComponent<RhythmFly>()
                .Set("flyParticle", Build.Obj("Particles", fly).AddComponent<ParticleSystem>())
                .Set("flySpeed", 4000f)
                .Set("scaleCurve", AnimationCurve.Linear(0, 1, 1, 1))
                .Set("ResourceImage", fly.AddComponent<Image>());
            chest.AddComponent<ChestController>()
                .Set("hitParticles", Build.Obj("HitParticles", chest).AddComponent<ParticleSystem>())
                .Set("openChestParticles", Build.Obj("OpenParticles", chest).AddComponent<ParticleSystem>())
                .Set("rhythmChestParticle", rhythm)
                .Set("starParticles", Build.Obj("StarParticles", chest).AddComponent<ParticleSystem>())
                .Set("rhythmFlyObj", (RectTransform)fly.transform);
            chest.AddComponent<ChestAnimatorHandler>();
            return chest;
        }

        /// <summary>The boss level: the bomb timer (this UITimer) and the blind flash; the boss with an animator table per mechanic, and the bomb pool.</summary>
        static void BossLevel(GameObject canvas)
        {
            var boss = Build.UI("BossLevel", canvas);
            var root = Build.UI("BossRoot", boss);
            var timer = Build.Fill("BombTimer", root);
            var blind = Build.Image("Blind", boss);
            boss.AddComponent<BossLevelManager>()
                .Set("rootHolder", root)
                .Set("bossPrefab", BossPrefab())
                .Set("blindTween", Tween<TweenAlphaUI>(blind.gameObject))
                .Set("bossAnimatorTypeItems", new List<BossAnimatorTypeItem>
                {
                    new BossAnimatorTypeItem { bossMechanics = BossMechanicsEnum.Charge, animator = BossController("BossCharge",
                        ("Charge", 3f, "Idle", null), ("Laugh", 1f, "Idle", new[] { (0.5f, "Shoot") }),
                        ("Dissapear", 0.5f, null, new[] { (0.3f, "Shoot") }), ("Dissapear_pose", 0.5f, null, new[] { (0.3f, "DissapearEnd") })) },
                    new BossAnimatorTypeItem { bossMechanics = BossMechanicsEnum.BombThrow, animator = BossController("BossBombThrow",
                        ("Appear_Pose", 1f, "Appear_Pose", null), ("Appear_Move", 1f, "Idle", new[] { (0.2f, "Appear") }),
                        ("Shoot", 0.5f, "Idle", new[] { (0.3f, "DropBomb") }), ("Dissapear", 1f, null, null)) },
                })
                .Set("timerImage", timer)
                .Set("rectTransform", (RectTransform)timer.transform)
                .Set("parentCanvas", canvas.GetComponent<Canvas>());
        }

        /// <summary>A boss clip table: idle, the hit (ending in HitEnd), and the mechanic's own clips.</summary>
        static RuntimeAnimatorController BossController(string name, params (string, float, string, (float, string)[])[] states)
        {
            var controller = Build.Controller(name, "Idle", states.Append(("Idle", 1f, "Idle", null)).Append(("Hit", 0.5f, "Idle", new[] { (0.5f, "HitEnd") })).ToArray());
            controller.triggers["Charge"] = "Charge";
            return controller;
        }

        /// <summary>The boss: its model (animator), where bombs leave it, the charge meter, the particles; bombs come from a pool in the scene.</summary>
        static GameObject BossPrefab()
        {
            var prefab = Engine.Prefab("Boss");
            var model = Build.Obj("BossModel", prefab);
            model.AddComponent<Animator>();
            var spawn = Build.Obj("BombSpawn", prefab);
            spawn.transform.localPosition = new Vector3(0, 2, 0);
            var charge = Build.UI("ChargeTimer", prefab);
            prefab.AddComponent<Boss>()
                .Set("bombSpawnPos", spawn.transform)
                .Set("bombPooler", Pooler("BombPooler", 4, BombPrefab()))
                .Set("rotationTween", Tween<TweenRotation>(prefab))
                .Set("bossAnimationHandler", model.AddComponent<BossAnimationHandler>())
                .Set("finalHitParticles", Build.Obj("FinalHit", prefab).AddComponent<ParticleSystem>())
                .Set("appearParticles", Build.Obj("Appear", prefab).AddComponent<ParticleSystem>())
                .Set("finalShoot", Build.Obj("FinalShoot", prefab).AddComponent<ParticleSystem>())
                .Set("chargeParticles", Build.Obj("Charge", prefab).AddComponent<ParticleSystem>())
                .Set("chargeTimerHolder", charge)
                .Set("chargeTimerFiller", Build.Image("ChargeFiller", charge))
                .Set("tweenAlpha", Tween<TweenAlphaUI>(charge));
            return prefab;
        }

        /// <summary>A bomb: its model holds the collider (layer 10) a strike reaches and hides when it explodes; the arrow shows its countdown.</summary>
        static GameObject BombPrefab()
        {
            var prefab = Engine.Prefab("Bomb");
            var model = Build.Obj("BombModel", prefab);
            model.layer = 10;
            var body = model.AddComponent<BoxCollider>();
            body.center = new Vector3(0, 0.5f, 0);
            body.size = new Vector3(1.5f, 1, 1);
            var arrow = Build.Obj("Arrow", prefab);
            var explode = Build.Obj("Explosion", prefab).AddComponent<ParticleSystem>();
            var main = explode.main;
            main.startLifetimeMultiplier = 0.5f;
            prefab.AddComponent<Drasarex.MB.Bomb>()
                .Set("scalerTween", Tween<TweenScale>(prefab))
                .Set("rootHolder", model)
                .Set("explodeParticles", explode)
                .Set("arrow3D", arrow)
                .Set("arrowTween", Tween<TweenPosition>(arrow));
            return prefab;
        }

        /// <summary>The pause window (settings toggles, the daily quest, the resume countdown) and its leave question; the buttons are wired as in the inspector.</summary>
        static void PauseWindow(GameObject canvas)
        {
            var pause = Build.UI("PauseWindow", canvas);
            var root = Build.UI("PauseRoot", pause);
            var quest = Build.UI("PauseQuest", root).AddComponent<DailyQuestItem>();
            quest.Set("questDescriptionText", Build.Text("QuestDescription", quest.gameObject))
                .Set("questProgressText", Build.Text("QuestProgress", quest.gameObject))
                .Set("questProgressFiller", Build.Fill("QuestFiller", quest.gameObject));
            var music = Build.Button("MusicBtn", root);
            var sound = Build.Button("SoundBtn", root);
            var countdown = Build.Text("ResumeCountdown", pause);
            var window = pause.AddComponent<PauseWindow>()
                .Set("windowType", WindowType.Pause)
                .Set("rootHolder", root)
                .Set("soundActiveText", Build.Text("SoundText", root))
                .Set("musicActiveText", Build.Text("MusicText", root))
                .Set("dailyQuestItem", quest)
                .Set("timerTextFader", Build.Image("ResumeFader", pause))
                .Set("timerText", countdown)
                .Set("timerTextScaler", Tween<TweenScale>(countdown.gameObject))
                .Set("sfxBtn", Toggle(sound))
                .Set("musicBtn", Toggle(music));
            Build.Button("ResumeBtn", root).onClick.AddListener(window.ResumeGame);
            music.onClick.AddListener(window.ToggleMusic);
            sound.onClick.AddListener(window.ToggleSound);
            Build.Button("LeaveBtn", root).onClick.AddListener(window.ToQuestionWindow);
            var questionObj = Build.UI("QuestionWindow", pause);
            var questionRoot = Build.UI("QuestionRoot", questionObj);
            var question = questionObj.AddComponent<QuestionWindow>().Set("subWindowType", SettingSubWindowType.Question).Set("rootHolder", questionRoot);
            Build.Button("ToMenuBtn", questionRoot).onClick.AddListener(question.ToMainMenu);
            Build.Button("StayBtn", questionRoot).onClick.AddListener(question.BackToPauseWindow);
        }

        /// <summary>The TutorialManager (tagged), made before the Player: its tap ends a step before the Player's strike reads the tap.</summary>
        static void Tutorial()
        {
            var go = Build.Obj("TutorialManager");
            go.tag = Constant.TUTORIAL_MANAGER_TAG;
            go.AddComponent<TutorialManager>();
        }

        /// <summary>The hint text (fades in and out) and the hand, whose Hide clip ends in the Disable state.</summary>
        static void Hints(GameObject canvas)
        {
            var hint = Build.UI("HintUI", canvas);
            var root = Build.UI("HintRoot", hint, false);
            var text = Build.Text("HintText", root);
            hint.AddComponent<HintUI>().Set("rootHolder", root).Set("hintText", text).Set("alphaTween", Tween<TweenAlphaUI>(root));
            var hand = Build.UI("Hand", canvas);
            var animator = hand.AddComponent<Animator>();
            var controller = Build.Controller("Hand", "Disable", ("Disable", 0.1f, "Disable", null), ("Show", 1f, "Show", null), ("Hide", 0.3f, "Disable", null));
            controller.triggers["Show"] = "Show";
            controller.triggers["Hide"] = "Hide";
            animator.runtimeAnimatorController = controller;
            hand.AddComponent<HandController>().Set("animator", animator).Set("rootHolder", Build.Image("HandImage", hand).gameObject);
        }

        static DoubleStateButton Toggle(Button button) => button.gameObject.AddComponent<DoubleStateButton>()
            .Set("enabledSprite", Build.Sprite(button.name + "On"))
            .Set("disabledSprite", Build.Sprite(button.name + "Off"))
            .Set("myImg", button.GetComponent<Image>());
    }
}
