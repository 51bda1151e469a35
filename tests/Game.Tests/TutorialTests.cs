// Tests: the tutorial run of a fresh profile, step by step to its end, the normal level after it and the tutorial restarted from the settings.
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class TutorialTests
    {
        [Fact]
        public void TheTutorialWaitsForEachTapItAsksForEndsInTheProfileAndComesBackFromTheSettings()
        {
            var data = GameRun.NewData();
            // The first platform, then the push platform: a long tap, held until the meter stops in its safe zone, released; two more
            // long taps push it through. Taps play on (a rhythm, the boss's bombs) to the chest round.
            var output = GameRun.Run(data, "wait 10; click PlayBtn; wait 11; screen; tap; wait 0.5; screen; " + Taps(40) +
                "wait 2; screen; wait 8; down; wait 2.5; screen; up; wait 8; screen; down; wait 1.4; up; wait 0.5; down; wait 1.4; up; " +
                Taps(130) + "wait 20; screen", "--offline");
            var s = Screens(output);
            Assert.Contains("text HintText: Tap", s[0]);
            Assert.DoesNotContain("play sound Break", output.Split("> tap")[0]);
            Assert.Contains("text Score: 1", s[1]);
            Assert.DoesNotContain("panel HintUI", s[1]);
            Assert.Contains("text HintText: Long tap", s[2]);
            Assert.Contains("text HintText: Tap", s[3]);
            Assert.Contains("panel PushTimeFiller", s[3]);
            // The release pushes once; the dead zone waits through every step.
            Assert.DoesNotContain("panel HintUI", s[4]);
            Assert.Equal(Number(s[3], "Score") + 1, Number(s[4], "Score"));
            Assert.DoesNotContain("DeadZoneHit", output);
            var steps = Regex.Matches(output, "Tutorial: (\\w+)").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "Tap", "LongTap", "Tap" }, steps.Take(3));
            Assert.Equal("end", steps.Last());
            Assert.Contains("text EndProgress: Completed", s[5]);
            Assert.False((bool)JObject.Parse(GameRun.SavedPlayer(data))["IsTutorial"]);

            var next = GameRun.Run(data, "wait 10; click PlayBtn; wait 6; screen; tap; wait 0.5; click PauseBtn; wait 0.5; click LeaveBtn; click ToMenuBtn; wait 6; " +
                "click SettingsBtn; wait 1; click TutorialBtn; wait 8; click PlayBtn; wait 6; screen", "--offline");
            var n = Screens(next);
            Assert.Contains("text HintText: Tap to start", n[0]);
            Assert.DoesNotContain("Tutorial: Tap", next.Split("> click TutorialBtn")[0]);
            Assert.Contains("text HintText: Tap\n", n[1]);
            Assert.True((bool)JObject.Parse(GameRun.SavedPlayer(data))["IsTutorial"]);
        }
    }
}
