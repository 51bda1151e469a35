// Tests: bonus chests on platforms, push platforms, Dodging_Push zones, skins and tracks won by a quest; each runs the start command with typed commands on a profile past the tutorial.
using System.Linq;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class BonusTests
    {
        /// <summary>The debug panel picks the zone that follows the start zone.</summary>
        static string NextZone(int zone) => $"option NextZoneIndex {zone}; option SetNextZoneIndex; ";

        /// <summary>A profile past the tutorial whose daily quest is the second one (pick up 2 multiply bonuses).</summary>
        static string PickUpQuestProfile() => GameRun.PastTutorial(p => { p["CurrentQuestIndex"] = 1; p["dailyQuestData"] = null; });

        [Fact]
        public void BreakingAChestPlatformTakesItsBonusForItsUpgradeTimeAndThePickUpQuestAdvances()
        {
            // Seed 7: zone 2 brings a multiply chest, then a whole-destruction one; the multiply bonus is upgraded to level 2 (5 s).
            var upgrade = "option BonusType MultiplierZone; option BonusLevel 2; option SetBonusUpgradeLevel; ";
            var output = GameRun.Run(PickUpQuestProfile(), "wait 10; " + upgrade + "click PlayBtn; wait 6; tap; wait 0.5; " + NextZone(2) + Taps(120, after: "screen; ") +
                "click PauseBtn; wait 0.5; screen", "--offline --seed 7");
            var screens = Screens(output);
            Assert.Contains(screens, s => s.Contains("text Notification: Multiply") && s.Contains("text BonusCounterText: 4.9"));
            // The whole-width destruction lasts 3 s at level 0; the zone is expanded meanwhile and counts again after it.
            var whole = output.Split("text Notification: Destruction")[1];
            Assert.Contains("text BonusCounterText: 2.9", whole);
            var expanded = whole.Split("In-Zone destroyed platforms")[0];
            Assert.True(Count(expanded, "play sound Break") >= 4, expanded);
            Assert.Contains("Zone: ", whole);
            Assert.Contains("text QuestProgress: 1/2", screens.Last());
            Assert.DoesNotContain("Exception", output.Split("> quit")[0]);

            // Seed 4: a leap chest; the chest's platform, the leap's platforms (BonusTime 3) and the two the spawner pays back do not
            // count for the zone, the next one does.
            var leap = GameRun.Run(GameRun.PastTutorial(), Start + NextZone(2) + Taps(160), "--offline --seed 4").Split("play sound PowerUp")[1];
            Assert.Equal(7, Count(leap.Split("In-Zone destroyed platforms")[0], "play sound Break"));
            Assert.Contains("Zone: ", leap);
        }

        [Fact]
        public void LongTapsPushAPushPlatformDownLevelByLevelAndTheLastPushBreaksItWithPerfect()
        {
            // Taps break the normal platforms; each long tap charges the pickaxe and releases it in the push meter's safe zone.
            var charges = string.Concat(Enumerable.Repeat("tap; wait 0.2; tap; wait 0.2; down; wait 1.4; up; wait 0.1; screen; wait 0.4; screen; ", 20));
            var output = GameRun.Run(GameRun.PastTutorial(), Start + NextZone(6) + Taps(40) + charges, "--offline");
            Assert.Contains(Screens(output), s => s.Contains("panel PushTimeFiller"));
            Assert.Contains(Screens(output), s => s.Contains("text Notification: Perfect"));
            // A push that passes a level scores without breaking anything.
            var settled = output.Split("> wait 0.4\n> screen");
            Assert.Contains(Enumerable.Range(2, settled.Length - 2), i => !settled[i - 1].Contains("play sound Break") && Number(settled[i], "Score") > Number(settled[i - 1], "Score"));
            Assert.Contains("Zone: ", output.Split("text Notification: Perfect").Last());

            // Left for the menu while the push's paid-back platforms are placed, the next run counts its own zones: zone 2 takes its platforms.
            var again = GameRun.Run(GameRun.PastTutorial(), Start + NextZone(6) + Taps(40) + string.Concat(Enumerable.Repeat("tap; wait 0.2; tap; wait 0.2; down; wait 1.4; up; wait 0.5; ", 3)) +
                "click PauseBtn; wait 0.5; click LeaveBtn; click ToMenuBtn; wait 6; click PlayBtn; wait 6; tap; wait 0.5; " + NextZone(2) + Taps(60), "--offline");
            var zone2 = again.Split("> click PlayBtn").Last().Split("Zone: 2 | Type: Normal")[1].Split("Zone: ")[0];
            Assert.True(Count(zone2, "play sound Break") >= 4, zone2);
        }

        [Fact]
        public void InADodgingPushZoneAChargedHitInTheSafeZoneBreaksThePlatformAndAMissCostsHealth()
        {
            // Seed 4: the taps in the Dodging_Push zone are charged hits judged by the safe-zone slider; three misses end the run.
            var output = GameRun.Run(GameRun.PastTutorial(), Start + NextZone(5) + Taps(60) + "screen", "--offline --seed 4");
            var dodging = output.Split("Zone: 5 | Type: Dodging_Push")[1];
            Assert.Contains("play sound Break", dodging);
            Assert.Contains("panel RetryWindow", Screens(output).Last());
            Assert.DoesNotContain("DeadZoneHit", output);
        }

        [Fact]
        public void DestroyingPlatformsWinsTheQuestSkinAndTrackWhenTheirWindowsShowThem()
        {
            var data = GameRun.PastTutorial();
            var output = GameRun.Run(data, Start + NextZone(4) + Taps(90) + "click PauseBtn; wait 0.5; click LeaveBtn; click ToMenuBtn; wait 6; " +
                "click SkinsBtn; wait 1; click RightBtn; wait 1; click RightBtn; wait 1; click RightBtn; wait 1; screen; click SelectBtn; click BackBtn; wait 1; " +
                "click TracksBtn; wait 1; click RightBtn; wait 1; click RightBtn; wait 1; click RightBtn; wait 1; screen", "--offline");
            var screens = Screens(output);
            Assert.Contains("text SkinProgress: 10/10", screens[0]);
            Assert.Contains("button SelectBtn", screens[0]);
            Assert.Contains("text TrackProgress: 10/10", screens[1]);
            Assert.Contains("button SelectBtn", screens[1]);
            var player = Player(data);
            Assert.Contains(4, player["BoughtSkinsID"].Values<int>());
            Assert.Equal(4, (int)player["SelectedSkinID"]);
            Assert.Contains(104, player["BoughtTracksID"].Values<int>());
        }
    }
}
