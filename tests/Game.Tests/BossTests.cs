// Tests: the special levels (the chest round that ends the run, the boss with each mechanic); each runs the start command on a profile past the tutorial, brought near the level by the debug panel.
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class BossTests
    {
        /// <summary>From the menu into the run, with zone 2 (a normal one) next and the session moved to the given zone.</summary>
        static string StartAtZone(int zone) => Start + "option NextZoneIndex 2; option SetNextZoneIndex; option ZoneIndex " + zone + "; option SetCurrentZoneIndex; ";

        /// <summary>A profile past the tutorial at the given level, with the given boss mechanic next.</summary>
        static string Profile(int level, string mechanic) => GameRun.PastTutorial(p => { p["MaxCompletedLevel"] = level; p["BossMechanics"] = mechanic; });

        [Fact]
        public void TheChestRoundEndsLevelOneEachKickGivesRhythmTheOpenedChestTheLevelRewardAndTheRunEndsCompleted()
        {
            var data = Profile(1, "BombThrow");
            var output = GameRun.Run(data, StartAtZone(3) + Taps(300, "0.1") + "wait 15; screen; tap; tap; wait 1; screen", "--offline");
            // Level 1 is no boss level (frequency 2): zone 4 is an ordinary zone before the chest round.
            Assert.DoesNotContain("Boss_", output);
            Assert.Contains("play sound Chest_Land", output);
            var end = Screens(output)[0];
            Assert.Contains("text EndProgress: Completed", end);
            Assert.Contains("text EndLevel: 1", end);
            Assert.DoesNotContain("BonusTimer", end);
            int kicks = Count(output, "play sound Character_PickaxeHit");
            Assert.True(kicks > 20, output);
            // The run's Rhythm: the pickups, one a kick, and level 1's reward of 20.
            int rhythm = Number(end, "EndRhythm");
            Assert.Equal(Count(output, "play sound Collect") + kicks + 20, rhythm);
            // Taps after the round kick no more.
            Assert.Equal(0, Count(output.Split("> screen")[1], "Character_PickaxeHit"));
            Assert.Contains("[UnityAnalytics] level_complete 1", output);
            var player = Player(data);
            Assert.Equal(rhythm, (int)player["resources"]["Rhythm"]);
            Assert.Equal(2, (int)player["MaxCompletedLevel"]);
            // The chest's fall picks the other mechanic for the next boss.
            Assert.Equal("Charge", (string)player["BossMechanics"]);
        }

        [Fact]
        public void ALevelPastTheLastDifficultyRowTakesThatRowsReward()
        {
            // Level 7 (no boss level) is past the sheet's five rows: its chest gives level 5's 40.
            var output = GameRun.Run(Profile(7, "BombThrow"), StartAtZone(3) + Taps(300, "0.1") + "wait 15; screen", "--offline");
            var end = Screens(output)[0];
            Assert.Contains("text EndLevel: 7", end);
            Assert.Equal(Count(output, "play sound Collect") + Count(output, "play sound Character_PickaxeHit") + 40, Number(end, "EndRhythm"));
        }

        [Fact]
        public void TheBombThrowBosssBombsExplodeForDamageUnlessKnockedBackAndAtItsHpItLeavesForTheChestRound()
        {
            // Three bombs left to explode take the three hearts: the offer to continue comes after the third. After the
            // continue the mouth stays still while the boss fights, and bombs knocked back win the fight.
            var idle = GameRun.Run(Profile(2, "BombThrow"), StartAtZone(3) + Taps(52, "0.2") + "wait 11; screen; wait 5; screen; click WatchVideoBtn; wait 1; " +
                Taps(250, "0.2") + "wait 5; screen", "--offline");
            Assert.Equal(2, Count(idle.Split("> screen")[0], "play sound Bomb_Explode"));
            Assert.DoesNotContain("panel RetryWindow", Screens(idle)[0]);
            Assert.Contains("panel RetryWindow", Screens(idle)[1]);
            Assert.DoesNotContain("Boss_Hurt", idle.Split("> click WatchVideoBtn")[0]);
            Assert.DoesNotContain("DeadZoneHit", idle);
            Assert.Contains("text EndProgress: Completed", Screens(idle)[2]);

            var data = Profile(2, "BombThrow");
            var output = GameRun.Run(data, StartAtZone(3) + Taps(250, "0.2") + "wait 5; screen", "--offline");
            Assert.Equal(3, Count(output, "play sound Boss_Hurt"));
            var afterBoss = output.Split("play sound Boss_Defeat")[1];
            Assert.Contains("play sound Chest_Land", afterBoss);
            var end = Screens(output)[0];
            Assert.Contains("text EndProgress: Completed", end);
            Assert.Contains("text EndLevel: 2", end);
            // Level 2's reward is 25.
            Assert.Equal(Count(output, "play sound Collect") + Count(output, "play sound Character_PickaxeHit") + 25, Number(end, "EndRhythm"));
            var player = Player(data);
            Assert.Equal(3, (int)player["MaxCompletedLevel"]);
            Assert.Equal("Charge", (string)player["BossMechanics"]);
        }

        [Fact]
        public void TheChargingBossHitsUnlessStruckInTimeAKnockedBackBombStrikesItAndAtItsHpItLeavesForTheChestRound()
        {
            var data = Profile(2, "Charge");
            // On one heart, idle on the boss's first platform: the charge ends in a shot that takes it.
            var output = GameRun.Run(data, StartAtZone(3) + Taps(52, "0.2") + "option Health 1; option SetHealth; wait 8; screen; click WatchVideoBtn; wait 1; " +
                Taps(250, "0.1") + "wait 5; screen", "--offline");
            Assert.Contains("panel RetryWindow", Screens(output)[0]);
            Assert.DoesNotContain("Boss_Hurt", output.Split("> click WatchVideoBtn")[0]);
            // After the continue the boss charges again; bombs on the platforms, kicked back, strike it.
            var fight = output.Split("> click WatchVideoBtn")[1];
            Assert.Equal(3, Count(fight, "play sound Boss_Hurt"));
            Assert.Contains("play sound Chest_Land", fight.Split("play sound Boss_Defeat")[1]);
            Assert.Contains("text EndProgress: Completed", Screens(output)[1]);
            var player = Player(data);
            Assert.Equal(3, (int)player["MaxCompletedLevel"]);
            Assert.Equal("BombThrow", (string)player["BossMechanics"]);

            // Striking on from the first platform, a bomb is kicked back as the first charge ends: that bomb goes with the charge, and the
            // pool's bombs kicked later still strike.
            var struck = GameRun.Run(Profile(2, "Charge"), StartAtZone(3) + Taps(52, "0.2") + "wait 0.5; " + Taps(250, "0.1") + "wait 5; screen", "--offline");
            Assert.Equal(3, Count(struck, "play sound Boss_Hurt"));
            Assert.Contains("text EndProgress: Completed", Screens(struck)[0]);
        }
    }
}
