// Tests: start-up to the menu, sign-in, local and cloud save, the debug panel; each runs the start command with typed commands.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// These tests cover start-up and saving. Runs without --offline sign in and keep their cloud
    /// data in firebase_db.json inside the data folder, and the local profile is kept in
    /// prefs.json.
    /// </summary>
    public class StartupTests
    {
        [Fact]
        public void AFreshStartShowsTheMenuAtLevelOne()
        {
            var output = GameRun.Run(GameRun.NewData(), "wait 10; screen");
            // The log shows the AllLevelData sheet being loaded during start-up.
            Assert.Contains("[Host] sheet AllLevelData: ", output);
            Assert.Contains("Initial Player data creation", output);
            Assert.Contains("window StartWindow", output);
            Assert.Contains("text CurrentLevel: 1", output);
            Assert.Contains("button PlayBtn", output);
        }

        [Fact]
        public void TheFirstStartCreatesTheAccountAndTheNextSignsInOfflineGoesOnWithout()
        {
            var data = GameRun.NewData();
            // Online runs on the same data folder: the first one creates the account, the second
            // one only signs in.
            var first = GameRun.Run(data, "wait 10");
            Assert.Contains("created user", first);
            Assert.Contains("User signed in successfully", first);
            var second = GameRun.Run(data, "wait 10");
            Assert.DoesNotContain("created user", second);
            Assert.Contains("User signed in successfully", second);
            // Offline, a fresh profile skips sign-in entirely and still reaches the menu.
            var offline = GameRun.Run(GameRun.NewData(), "wait 10; screen", "--offline");
            Assert.Contains("No internet connection", offline);
            Assert.DoesNotContain("signed in", offline);
            Assert.Contains("window StartWindow", offline);
        }

        [Fact]
        public void PauseSavesLocallyAndTheNextStartsLoadItAlsoWhenTheCloudHasNoCopy()
        {
            var data = GameRun.NewData();
            // The 50 Rhythm added by the debug panel are stored by the pause.
            GameRun.Run(data, "wait 10; option resourceType Rhythm; option resourceAddValue 50; option IncreaseResource; pause", "--offline");
            Assert.Equal(50, (int)Player(data)["resources"]["Rhythm"]);
            var next = GameRun.Run(data, "wait 10", "--offline");
            Assert.Contains("Player data deserialized successfuly", next);
            Assert.DoesNotContain("Initial Player data creation", next);
            Assert.Equal(50, (int)Player(data)["resources"]["Rhythm"]);
            // Online, the cloud has no copy for uid000001, and the local 50 Rhythm are kept.
            var online = GameRun.Run(data, "wait 10; pause");
            Assert.Contains("get users/uid000001: no data", online);
            Assert.Equal(50, (int)Player(data)["resources"]["Rhythm"]);
        }

        [Fact]
        public void ASignedInSaveGoesToTheDatabaseAndAFreshPrefsFileTakesItBack()
        {
            var data = GameRun.NewData();
            GameRun.Run(data, "wait 10; option resourceType Crystal; option resourceAddValue 30; option IncreaseResource; pause");
            // Cloud copies are stored under users, keyed by the uid saved in the local profile.
            var users = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(data, "firebase_db.json")))["users"];
            var uid = (string)Player(data)["currentUserData"]["userID"];
            Assert.Equal(30, (int)users[uid]["resources"]["Crystal"]);
            // Removing the local prefs file makes the next start create a new profile, which then
            // takes the 30 Crystal back from the cloud copy.
            File.Delete(Path.Combine(data, "prefs.json"));
            var next = GameRun.Run(data, "wait 10");
            Assert.Contains("Initial Player data creation", next);
            Assert.Equal(30, (int)Player(data)["resources"]["Crystal"]);
        }

        [Fact]
        public void TheNextOnlineStartKeepsABoughtSkinAndANewerCloudCopysDailyBonusPays()
        {
            var data = GameRun.NewData();
            // 25 crystals are added and Rocker is bought and selected, leaving 5, with no pause.
            GameRun.Run(data, "wait 10; option resourceType Crystal; option resourceAddValue 25; option IncreaseResource; click SkinsBtn; wait 1; click RightBtn; wait 1; click UnlockBtn; wait 1; click SelectBtn; wait 1");
            var path = Path.Combine(data, "firebase_db.json");
            var db = JObject.Parse(File.ReadAllText(path));
            var cloud = db["users"][(string)Player(data)["currentUserData"]["userID"]];
            cloud["resources"]["Crystal"] = 100;
            // The cloud copy gets 100 crystals and a timestamp a day ahead, so it is the newer
            // copy on the next start.
            cloud["versionTimeStamp"] = DateTime.UtcNow.AddDays(1);
            File.WriteAllText(path, db.ToString());
            var s = Screens(GameRun.Run(data, "wait 10; click SkinsBtn; wait 1; screen; click BackBtn; wait 1; click DailyBtn; wait 1; click Day1Btn; wait 1; screen"));
            Assert.Contains("text SkinName: Rocker", s[0]);
            Assert.Contains("button SelectedBtn", s[0]);
            // 100 from the cloud copy plus the 10 of day one gives 110.
            Assert.Contains("text CrystalCount: 110", s[1]);
            var player = Player(data);
            // The locally bought skin and its selection are still there after the newer cloud copy
            // is taken.
            Assert.Equal(new[] { 1, 2 }, player["BoughtSkinsID"].Values<int>());
            Assert.Equal(2, (int)player["SelectedSkinID"]);
        }

        [Fact]
        public void TheDebugPanelRaisesAResourceAndAnswersAWrongNameWithAnError()
        {
            var data = GameRun.NewData();
            // IncreaseResource is run twice with the same value, 7 + 7 = 14. The unknown option
            // only logs an error.
            var output = GameRun.Run(data, "wait 10; option resourceType Rhythm; option resourceAddValue 7; option IncreaseResource; option IncreaseResource; option NoSuchOption", "--offline");
            Assert.Contains("[Error] SRDebugger has no option NoSuchOption", output);
            Assert.Equal(14, (int)Player(data)["resources"]["Rhythm"]);
        }
    }
}
