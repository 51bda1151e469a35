// Tests: start-up to the menu, sign-in, local and cloud save, the debug panel; each runs the start command with typed commands.
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class StartupTests
    {
        [Fact]
        public void AFreshStartShowsTheMenuAtLevelOne()
        {
            var output = GameRun.Run(GameRun.NewData(), "wait 10; screen");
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
            var first = GameRun.Run(data, "wait 10");
            Assert.Contains("created user", first);
            Assert.Contains("User signed in successfully", first);
            var second = GameRun.Run(data, "wait 10");
            Assert.DoesNotContain("created user", second);
            Assert.Contains("User signed in successfully", second);
            var offline = GameRun.Run(GameRun.NewData(), "wait 10; screen", "--offline");
            Assert.Contains("No internet connection", offline);
            Assert.DoesNotContain("signed in", offline);
            Assert.Contains("window StartWindow", offline);
        }

        [Fact]
        public void PauseSavesLocallyAndTheNextStartLoadsIt()
        {
            var data = GameRun.NewData();
            GameRun.Run(data, "wait 10; option resourceType Rhythm; option resourceAddValue 50; option IncreaseResource; pause", "--offline");
            Assert.Equal(50, (int)Player(data)["resources"]["Rhythm"]);
            var next = GameRun.Run(data, "wait 10", "--offline");
            Assert.Contains("Player data deserialized successfuly", next);
            Assert.DoesNotContain("Initial Player data creation", next);
            Assert.Equal(50, (int)Player(data)["resources"]["Rhythm"]);
        }

        [Fact]
        public void ASignedInSaveGoesToTheDatabaseAndAFreshPrefsFileTakesItBack()
        {
            var data = GameRun.NewData();
            GameRun.Run(data, "wait 10; option resourceType Crystal; option resourceAddValue 30; option IncreaseResource; pause");
            var users = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(data, "firebase_db.json")))["users"];
            var uid = (string)Player(data)["currentUserData"]["userID"];
            Assert.Equal(30, (int)users[uid]["resources"]["Crystal"]);
            File.Delete(Path.Combine(data, "prefs.json"));
            var next = GameRun.Run(data, "wait 10");
            Assert.Contains("Initial Player data creation", next);
            Assert.Equal(30, (int)Player(data)["resources"]["Crystal"]);
        }

        [Fact]
        public void TheDebugPanelRaisesAResourceAndAnswersAWrongNameWithAnError()
        {
            var data = GameRun.NewData();
            var output = GameRun.Run(data, "wait 10; option resourceType Rhythm; option resourceAddValue 7; option IncreaseResource; option IncreaseResource; option NoSuchOption", "--offline");
            Assert.Contains("[Error] SRDebugger has no option NoSuchOption", output);
            Assert.Equal(14, (int)Player(data)["resources"]["Rhythm"]);
        }
    }
}
