// Tests: the game's run (a level, pause, death and continue, game over and the end screen, daily quest progress); each runs the start command with typed commands on a profile past the tutorial.
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a profile past the tutorial built by PastTutorial and drives a run
    /// with the Start script prefix and Taps(n). Screens, Player, Count and Number check the
    /// printed screens, the saved profile and the log.
    /// </summary>
    public class PlayTests
    {
        /// <summary>The debug panel picks zone 2 (a normal one) to follow the start zone, whatever the random draw.</summary>
        const string NormalNextZone = "option NextZoneIndex 2; option SetNextZoneIndex; ";

        [Fact]
        public void TheSelectedSkinIsWornTapsBreakPlatformsScoreWithTheComboChangeZonesAndTheLastZonePassesTheLevel()
        {
            // The edit makes skin 2, Rocker, the selected skin before the run.
            var data = GameRun.PastTutorial(p => p["SelectedSkinID"] = 2);
            // The first part plays the normal zone with 50 taps. The debug panel then moves the
            // run to zone 5, and 70 more taps end the level.
            var output = GameRun.Run(data, Start + NormalNextZone + Taps(50) + "screen; option ZoneIndex 5; option SetCurrentZoneIndex; " + Taps(70) + "screen", "--offline");
            Assert.Contains("model PlayerModel: Rocker", Screens(output)[0]);
            // Only the log before the zone jump is counted, so breaks in the last zone don't
            // count.
            var first = output.Split("> option ZoneIndex")[0];
            int breaks = Count(first, "[MasterAudio] play sound Break");
            Assert.True(breaks >= 5, first);
            // Combos let the score grow faster than the number of breaks.
            Assert.True(Number(Screens(output)[0], "Score") > breaks, "each break after the first scores the combo level");
            Assert.Contains("Zone: 2 | Type: Normal", first);
            Assert.Contains("[UnityAnalytics] level_complete 1", output);
            // The menu after the finished level shows level 2, and MaxCompletedLevel is saved as
            // 2.
            Assert.Contains("text LevelCurrent: Level 2", Screens(output)[1]);
            Assert.Equal(2, (int)Player(data)["MaxCompletedLevel"]);
        }

        [Fact]
        public void PauseStopsTimeResumeCountsDownAndPlayGoesOnLeaveReturnsToTheMenu()
        {
            // The screens are: 10 s into the pause; 1 s after resume; after 20 taps; after an app
            // pause and resume; 6 s after leaving to the menu.
            var output = GameRun.Run(GameRun.PastTutorial(), Start + "click PauseBtn; wait 10; screen; click ResumeBtn; wait 1; screen; wait 1.5; " + Taps(20) +
                "screen; pause; resume; screen; click LeaveBtn; click LeaveBtn; click ToMenuBtn; wait 6; screen", "--offline");
            Assert.Contains("window PauseWindow", Screens(output)[0]);
            // An idle player is caught in about five seconds; ten paused seconds go by without it.
            Assert.DoesNotContain("DeadZoneHit", output.Split("> click ResumeBtn")[0]);
            // One second after resume, the countdown still shows 2, so play has not yet restarted.
            Assert.Contains("text ResumeCountdown: 2", Screens(output)[1]);
            Assert.DoesNotContain("window PauseWindow", Screens(output)[2]);
            Assert.True(Number(Screens(output)[2], "Score") > 0);
            // An app pause during a run opens the pause window.
            Assert.Contains("window PauseWindow", Screens(output)[3]);
            // Leave pressed twice keeps its question open.
            Assert.Contains("window StartWindow", Screens(output)[4]);
        }

        [Fact]
        public void TheDeadZoneEndsTheRunAndTheRetryWindowSellsOneContinue()
        {
            var data = GameRun.PastTutorial();
            // 10 Rhythm is added first to pay the retry cost. One tap and then 8 idle seconds let
            // the dead zone catch the player.
            var output = GameRun.Run(data, "wait 10; option resourceType Rhythm; option resourceAddValue 10; option IncreaseResource; click PlayBtn; wait 6; tap; wait 8; screen; click PayBtn; wait 1; screen; " +
                Taps(20) + "wait 25; screen", "--offline");
            var offer = Screens(output)[0];
            Assert.Contains("panel RetryWindow", offer);
            Assert.Contains("text RetryCost: 10", offer);
            Assert.DoesNotContain("panel RetryWindow", Screens(output)[1]);
            var afterContinue = output.Split("> click PayBtn")[1];
            Assert.Contains("play sound Break", afterContinue);
            // Two dead zone hits: one before the paid continue and one after the taps and the 25 s
            // wait.
            Assert.Equal(2, Count(output, "play sound DeadZoneHit"));
            // The second loss is final: no second offer, straight to the end screen.
            Assert.DoesNotContain("panel RetryWindow", Screens(output)[2]);
            Assert.Contains("text EndProgress: Failed", Screens(output)[2]);
            // The 10 paid Rhythm are gone, so the saved Rhythm equals the number of Collect sounds
            // in the run.
            Assert.Equal(Count(output, "play sound Collect"), (int)Player(data)["resources"]["Rhythm"]);

            // Health run out (the debug panel's health) ends the run too; without the cost the payment is refused.
            var unpaid = GameRun.Run(GameRun.PastTutorial(), Start + "option Health 0; option SetHealth; wait 2; click PayBtn; wait 1; screen; click WatchVideoBtn; wait 1; screen", "--offline");
            // Setting health to 0 ends the run without any dead zone hit.
            Assert.DoesNotContain("DeadZoneHit", unpaid);
            Assert.Contains("panel RetryWindow", Screens(unpaid)[0]);
            Assert.Contains("[ASCSDK] show video, result SUCCEED", unpaid);
            Assert.DoesNotContain("panel RetryWindow", Screens(unpaid)[1]);
        }

        [Fact]
        public void WaitingOutTheOfferShowsTheEndScreenKeepsTheHighScoreAndItsButtonsLeadOn()
        {
            var data = GameRun.PastTutorial();
            // 60 taps and then a 40 s wait let the offer run out into the end screen. DoubleBtn is
            // pressed twice, and PlayAgainBtn starts a second run of one tap that also ends. The
            // screens after it cover the upgrades window and the home menu.
            var output = GameRun.Run(data, Start + NormalNextZone + Taps(60) + "wait 40; screen; click DoubleBtn; wait 1; screen; click DoubleBtn; click PlayAgainBtn; wait 8; tap; wait 25; screen; click EndUpgradesBtn; wait 1; screen; click HomeBtn; wait 6; screen", "--offline");
            var end = Screens(output)[0];
            int score = Number(end, "EndScore"), rhythm = Number(end, "EndRhythm");
            Assert.True(score > 0 && rhythm > 0, end);
            // The end score equals the score the run itself shows.
            Assert.Equal(score, Number(end, "Score"));
            Assert.Contains("text EndProgress: Failed", end);
            Assert.Contains("text EndLevel: 1", end);
            Assert.Contains("text EndDoubled: Doubled", Screens(output)[1]);
            // Doubling is applied once, so the second DoubleBtn press adds nothing.
            Assert.Equal(2 * rhythm, Number(Screens(output)[1], "EndRhythm"));
            // The start zone is logged once per run: the first one and the one started by
            // PlayAgainBtn.
            Assert.Equal(2, Count(output, "Zone: 1 | Type: StartZone"));
            Assert.Contains("text EndScore: 0", Screens(output)[2]);
            Assert.Contains("window BonusUpgradeWindow", Screens(output)[3]);
            Assert.Contains("window StartWindow", Screens(output)[4]);
            var player = Player(data);
            // The second run's score of 0 leaves the first run's high score in place.
            Assert.Equal(score, (int)player["ScoreData"]["highScore"]);
            // The second run adds no Rhythm, so the save holds exactly the doubled amount.
            Assert.Equal(2 * rhythm, (int)player["resources"]["Rhythm"]);
        }

        [Fact]
        public void BreakingPlatformsCompletesTheQuestItsRewardIsTakenOnceAndTheNextQuestFollowsTheCooldown()
        {
            var data = GameRun.PastTutorial();
            // 120 taps fill the quest. The run is then left through the pause window, the daily
            // window is opened, and the quest reward is taken, with a last screen after the 125 s
            // cooldown.
            var output = GameRun.Run(data, Start + NormalNextZone + Taps(120) + "click PauseBtn; wait 0.5; screen; click LeaveBtn; click ToMenuBtn; wait 6; " +
                "click DailyBtn; wait 1; screen; click QuestRewardBtn; wait 1; screen; wait 125; screen", "--offline");
            Assert.Contains("Quest complete", output);
            Assert.Contains("text QuestProgress: 10/10", Screens(output)[0]);
            var daily = Screens(output)[1];
            // A completed quest enables its reward button.
            Assert.DoesNotContain("QuestRewardBtn (disabled)", daily);
            int rhythm = Number(daily, "RhythmCount");
            var taken = Screens(output)[2];
            Assert.Equal(rhythm + 20, Number(taken, "RhythmCount"));
            Assert.Contains("button QuestRewardBtn (disabled)", taken);
            // After the cooldown the next quest starts at 0 of a target of 2.
            Assert.Contains("text QuestProgress: 0/2", Screens(output)[3]);
            var player = Player(data);
            Assert.Equal(rhythm + 20, (int)player["resources"]["Rhythm"]);
            // The quest index moves from 0 to 1 once the reward is taken.
            Assert.Equal(1, (int)player["CurrentQuestIndex"]);
        }
    }
}
