// Tests: the menu's windows (navigation, daily bonus, skins, tracks, bonus upgrades, settings), the sign-in window and the notifications; each runs the start command with typed commands.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// Each test makes a new data folder with NewData and runs the game on it with one command
    /// script whose commands are split by semicolons. Screens(output) is indexed in the order of
    /// the script's screen commands, and Player(data) is read after the run to check the saved
    /// profile.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void EachStartButtonOpensItsWindowAndTheBackButtonReturns()
        {
            // Each pair is a start-menu button and the window it must open. The names can't be
            // derived from each other: SkinsBtn opens SkinChangeWindow and UpgradesBtn opens
            // BonusUpgradeWindow.
            var windows = new[] { ("DailyBtn", "DailyWindow"), ("TracksBtn", "TracksWindow"), ("SettingsBtn", "SettingsWindow"), ("SkinsBtn", "SkinChangeWindow"), ("UpgradesBtn", "BonusUpgradeWindow") };
            // Each pair adds two screen commands, one inside the window and one after BackBtn. So
            // the five pairs give ten screens, and pair i owns screens 2*i and 2*i+1; for example,
            // SettingsBtn at i = 2 owns screens 4 and 5.
            var output = GameRun.Run(GameRun.NewData(), "wait 10; " + string.Join("; ", windows.Select(w => $"click {w.Item1}; wait 1; screen; click BackBtn; wait 1; screen")), "--offline");
            var screens = Screens(output);
            for (int i = 0; i < windows.Length; i++)
            {
                // The " (" after the name keeps a window whose name only starts with the expected
                // one from matching.
                Assert.Contains("window " + windows[i].Item2 + " (", screens[2 * i]);
                // The start window must be gone from the screen while another window is open, not
                // merely covered by it.
                Assert.DoesNotContain("window StartWindow", screens[2 * i]);
                Assert.Contains("button BackBtn", screens[2 * i]);
                Assert.Contains("window StartWindow (", screens[2 * i + 1]);
                // BackBtn belongs to the opened window, so it must vanish once the menu is back.
                Assert.DoesNotContain("button BackBtn", screens[2 * i + 1]);
            }
        }

        [Fact]
        public void TodaysBonusIsTakenOnceAndTheNextDayComesAfterTheCooldown()
        {
            var data = GameRun.NewData();
            // The script gives four screens: the daily window, then the screen after taking day
            // one, then the screen 125 s after a second click on day one, then the screen after
            // taking day two. The closing pause stores the profile that Player reads below.
            var output = GameRun.Run(data, "wait 10; click DailyBtn; wait 1; screen; click Day1Btn; wait 1; screen; click Day1Btn; wait 125; screen; click Day2Btn; wait 1; screen; pause", "--offline");
            var s = Screens(output);
            Assert.Contains("text Day1Text: Today", s[0]);
            Assert.Contains("text Day1Reward: 10", s[0]);
            // The "\n" right after the name tells an enabled button apart from "button Day1Btn
            // (disabled)".
            Assert.Contains("button Day1Btn\n", s[0]);
            Assert.Contains("button Day2Btn (disabled)", s[0]);
            Assert.Contains("text Day5Reward: Golden", s[0]);
            Assert.Contains("Daily Bonus taken: Crystal - 10", output);
            Assert.Contains("text Day1Taken: Taken", s[1]);
            Assert.Contains("button Day1Btn (disabled)", s[1]);
            // One second after the take, the timer reads 01m:59s, so the cooldown is about two
            // minutes and the 125 s wait outlasts it.
            Assert.Contains("text BonusTimer: 01m:59s", s[1]);
            Assert.Contains("text CrystalCount: 10", s[1]);
            // The second click on the now disabled Day1Btn finds no button to press and gives
            // nothing.
            Assert.Contains("[Host] no active button named Day1Btn", output);
            Assert.Contains("text Day2Text: Today", s[2]);
            Assert.Contains("button Day2Btn\n", s[2]);
            // Still 10 after the cooldown: the rejected click paid no second reward.
            Assert.Contains("text CrystalCount: 10", s[2]);
            Assert.Contains("text Day2Taken: Taken", s[3]);
            // Day two pays 20 Rhythm, a different resource from day one's 10 Crystal.
            Assert.Contains("text RhythmCount: 20", s[3]);
            var player = Player(data);
            Assert.Equal(10, (int)player["resources"]["Crystal"]);
            Assert.Equal(20, (int)player["resources"]["Rhythm"]);
            // TakenBonusDay holds the last day taken, here 2.
            Assert.Equal(2, (int)player["dailyBonusData"]["TakenBonusDay"]);
        }

        [Fact]
        public void DayFiveGivesTheSkinThenTheTrackOnceAndTheCycleStartsAgain()
        {
            var data = GameRun.NewData();
            // This first run only creates and stores a profile, so that EditPlayer has saved data
            // to change.
            GameRun.Run(data, "wait 10; pause", "--offline");
            // The edit makes the profile look as if days one to four were taken and day five is
            // due. It is kept as a delegate so the second round can apply it again.
            Action<JObject> dayFive = p => { p["dailyBonusData"]["CurrentDay"] = 5; p["dailyBonusData"]["TakenBonusDay"] = 4; };
            GameRun.EditPlayer(data, dayFive);
            // The same script serves both rounds. The 125 s wait outlasts the cooldown, so the
            // second screen already shows the next cycle.
            var take = "wait 10; click DailyBtn; wait 1; screen; click Day5Btn; wait 125; screen";
            var s = Screens(GameRun.Run(data, take, "--offline"));
            Assert.Contains("text Day5Reward: Golden", s[0]);
            Assert.Contains("text Day1Text: Today", s[1]);
            var player = Player(data);
            // Day five's default reward adds skin id 3 to the owned skins.
            Assert.Contains(3, player["BoughtSkinsID"].Select(t => (int)t));
            Assert.True((bool)player["IsSkinDailyBonusTaken"]);
            // After day five, CurrentDay goes back to 1.
            Assert.Equal(1, (int)player["dailyBonusData"]["CurrentDay"]);
            // Once the skin is taken, day five may give the track; taken once, it gives the crystals only.
            GameRun.EditPlayer(data, p => { dayFive(p); p["dailyBonusData"]["DailyRewards"]["5"] = new JObject { ["RewardType"] = "Track", ["Value"] = 103 }; });
            // The profile now has the skin flag set and reward five replaced by track 103, so this
            // round must pay the track.
            s = Screens(GameRun.Run(data, take, "--offline"));
            // Track 103 is shown by its name, Gold Rush.
            Assert.Contains("text Day5Reward: Gold Rush", s[0]);
            Assert.Contains("text Day5Reward: 50", s[1]);
            player = Player(data);
            // The track id from the edited reward is now owned.
            Assert.Contains(103, player["BoughtTracksID"].Select(t => (int)t));
            Assert.True((bool)player["IsTrackDailyBonusTaken"]);
        }

        [Fact]
        public void SkinsScrollUnlockWithEnoughCrystalsAndTheSelectedOneIsSaved()
        {
            var data = GameRun.NewData();
            // The screens, in order, are: the first skin; after swiping left to the next skin; 0.5
            // s after a failed unlock; 2 s later; after unlocking with 50 added crystals; after
            // selecting and stepping left; after stepping right. Then comes a swipe back with the
            // window closed at once, followed by the reopened window and one more step right.
            var output = GameRun.Run(data, "wait 10; click SkinsBtn; wait 1; screen; drag SkinList -300; wait 1; screen; click UnlockBtn; wait 0.5; screen; wait 2; screen; "
                + "option resourceType Crystal; option resourceAddValue 50; option IncreaseResource; click UnlockBtn; wait 1; screen; click SelectBtn; click LeftBtn; wait 1; screen; click RightBtn; wait 1; screen; "
                + "drag SkinList 300; click BackBtn; wait 1; click SkinsBtn; wait 1; screen; click RightBtn; wait 1; screen; pause", "--offline");
            var s = Screens(output);
            Assert.Contains("text SkinName: Classic", s[0]);
            Assert.Contains("button SelectedBtn", s[0]);
            // The first skin has no LeftBtn, because there is nothing before it.
            Assert.DoesNotContain("button LeftBtn", s[0]);
            Assert.Contains("text SkinName: Rocker", s[1]);
            Assert.Contains("text UnlockPrice: 20", s[1]);
            // With 0 crystals against a price of 20, the unlock shows the unavailable panel and
            // keeps the count unchanged.
            Assert.Contains("panel UnavailablePanel", s[2]);
            Assert.Contains("text UnavailableText: Not enough resources", s[2]);
            Assert.Contains("text CrystalCount: 0", s[2]);
            // The panel goes away by itself within the 2 s wait.
            Assert.DoesNotContain("panel UnavailablePanel", s[3]);
            // 50 added minus the price of 20 leaves 30.
            Assert.Contains("text CrystalCount: 30", s[4]);
            Assert.Contains("button SelectBtn", s[4]);
            // Once the skin is owned, SelectBtn takes the place of UnlockBtn.
            Assert.DoesNotContain("button UnlockBtn", s[4]);
            Assert.Contains("text SkinName: Classic", s[5]);
            // After Rocker is chosen, Classic shows SelectBtn rather than SelectedBtn.
            Assert.Contains("button SelectBtn", s[5]);
            Assert.Contains("text SkinName: Rocker", s[6]);
            Assert.Contains("button SelectedBtn", s[6]);
            // A swipe cut short by closing the window ends when it opens again, and the next one runs.
            Assert.Contains("text SkinName: Classic", s[7]);
            // No button is left disabled, so the interrupted swipe did not leave the list locked.
            Assert.DoesNotContain("(disabled)", s[7]);
            Assert.Contains("text SkinName: Rocker", s[8]);
            var player = Player(data);
            // Id 2 is Rocker, the skin chosen before the window was closed.
            Assert.Equal(2, (int)player["SelectedSkinID"]);
            // Classic (id 1) is owned from the start, and Rocker (id 2) is added after it.
            Assert.Equal(new[] { 1, 2 }, player["BoughtSkinsID"].Select(t => (int)t));
            // The swipes and reopening cost nothing more than the single unlock.
            Assert.Equal(30, (int)player["resources"]["Crystal"]);
        }

        [Fact]
        public void TracksPlayTheirPreviewUnlockWithEnoughRhythmAndTheSelectedOneIsSaved()
        {
            var data = GameRun.NewData();
            // The screens, in order, are: the second track; 0.5 s after an unlock with no Rhythm;
            // after adding 40 Rhythm, unlocking and selecting; after scrolling back; the reopened
            // window after a step right cut short by BackBtn; one step further right.
            var output = GameRun.Run(data, "wait 10; click TracksBtn; wait 1; click RightBtn; wait 1; screen; click UnlockBtn; wait 0.5; screen; "
                + "option resourceType Rhythm; option resourceAddValue 40; option IncreaseResource; click UnlockBtn; wait 1; click SelectBtn; wait 1; screen; drag TrackList 300; wait 1; screen; "
                + "click RightBtn; click BackBtn; wait 1; click TracksBtn; wait 1; screen; click RightBtn; wait 1; screen; pause", "--offline");
            var s = Screens(output);
            // Carriage returns are removed so the expected lines match whatever line ending the
            // output uses. The match shows that the preview switches from Opening to Groove right
            // after the click.
            Assert.Contains("[MasterAudio] play playlist clip Opening (preview)\n> wait 1\n> click RightBtn\n[MasterAudio] play playlist clip Groove (preview)", output.Replace("\r", ""));
            Assert.Contains("text TrackName: Groove", s[0]);
            Assert.Contains("text UnlockPrice: 30", s[0]);
            Assert.Contains("panel UnavailablePanel", s[1]);
            Assert.Contains("text RhythmCount: 0", s[1]);
            Assert.Contains("button SelectedBtn", s[2]);
            // 40 added minus the price of 30 leaves 10.
            Assert.Contains("text RhythmCount: 10", s[2]);
            Assert.Contains("text TrackName: Opening", s[3]);
            Assert.Contains("button SelectBtn", s[3]);
            // A scroll cut short by closing the window ends when it opens again, and the next one runs.
            Assert.Contains("text TrackName: Groove", s[4]);
            // Gold Rush comes after Groove; it is track 103, the one the daily bonus test grants.
            Assert.Contains("text TrackName: Gold Rush", s[5]);
            var player = Player(data);
            // Id 102 is Groove, the track selected before the scroll back to Opening.
            Assert.Equal(102, (int)player["SelectedTrackID"]);
            Assert.Equal(new[] { 101, 102 }, player["BoughtTracksID"].Select(t => (int)t));
            Assert.Equal(10, (int)player["resources"]["Rhythm"]);
        }

        [Fact]
        public void AnUpgradeWithEnoughRhythmRaisesTheLevelAndWithTooLittleChangesNothing()
        {
            var data = GameRun.NewData();
            // `click UpgradeBtn` presses the last row's button (Destruction); the price of each next level is 10, 20, 30, 40.
            var output = GameRun.Run(data, "wait 10; option resourceType Rhythm; option resourceAddValue 15; option IncreaseResource; click UpgradesBtn; wait 1; screen; click UpgradeBtn; wait 1; screen; click UpgradeBtn; wait 1; screen; pause", "--offline");
            var s = Screens(output);
            foreach (var name in new[] { "Rush", "Multiply", "Slowdown", "Destruction" }) Assert.Contains("text BonusName: " + name, s[0]);
            // Splitting on the price text gives one piece more than the number of matches, so the
            // minus one counts them: four rows at 10 give five pieces.
            Assert.Equal(4, s[0].Split("text UpgradePrice: 10").Length - 1);
            Assert.DoesNotContain("Level3Time", s[0]);
            // Only the Destruction row's next price rises to 20. In the printed screen a row's
            // price line comes right before its name.
            Assert.Contains("text UpgradePrice: 20\ntext BonusName: Destruction", s[1]);
            Assert.Contains("text Level3Time: 5s", s[1]);
            // 15 added minus the price of 10 leaves 5.
            Assert.Contains("text RhythmCount: 5", s[1]);
            // The second press, with 5 Rhythm against a price of 20, leaves the screen exactly as
            // it was.
            Assert.Equal(s[1], s[2]);
            var player = Player(data);
            // The Destruction upgrade is saved under DestructableWholeZone at level 1, while
            // another bonus stays at 0.
            Assert.Equal(1, (int)player["bonusUpgradeData"]["currentBonusLevels"]["DestructableWholeZone"]);
            Assert.Equal(0, (int)player["bonusUpgradeData"]["currentBonusLevels"]["LeapZone"]);
            Assert.Equal(5, (int)player["resources"]["Rhythm"]);
        }

        [Fact]
        public void SettingsToggleSoundAndMusicChangeTheLanguageAndRestartTheTutorial()
        {
            var data = GameRun.NewData();
            // This first run only stores a profile for the edit below.
            GameRun.Run(data, "wait 10; pause", "--offline");
            // A profile past the tutorial: the saved data says so, as after a finished tutorial.
            GameRun.EditPlayer(data, p => p["IsTutorial"] = false);

            // The screens are: after turning music and sound off; after switching to French; 8 s
            // after pressing TutorialBtn.
            var output = GameRun.Run(data, "wait 10; click SettingsBtn; wait 1; click MusicBtn; click SoundBtn; screen; click LanguageBtn; wait 1; click LangFR; wait 1; click LanguageCloseBtn; screen; "
                + "click TutorialBtn; wait 8; screen", "--offline");
            var s = Screens(output);
            Assert.Contains("text MusicText: Music off", s[0]);
            Assert.Contains("text SoundText: Sound off", s[0]);
            // The same labels come back translated after the language switch.
            Assert.Contains("text MusicText: Musique désactivée", s[1]);
            Assert.Contains("text SoundText: Son désactivé", s[1]);
            // Restarting the tutorial brings the start window back.
            Assert.Contains("window StartWindow", s[2]);
            // The run loaded the saved, edited profile rather than making a new one.
            Assert.Contains("Player data deserialized successfuly", output);
            var player = Player(data);
            Assert.False((bool)player["SettingsPreset"]["isMusicEnabled"]);
            Assert.False((bool)player["SettingsPreset"]["isSoundEnabled"]);
            Assert.Equal("_FR", (string)player["GameLanguage"]);
            // TutorialBtn turns the tutorial flag back on in the saved profile.
            Assert.True((bool)player["IsTutorial"]);

            // With music and sound off, a run breaks platforms without a sound or a music clip.
            GameRun.EditPlayer(data, p => p["IsTutorial"] = false);
            // The flag is cleared again so PlayBtn starts a normal level. After the start tap,
            // twenty taps 0.2 s apart give the run time to break platforms.
            var run = GameRun.Run(data, "wait 10; click PlayBtn; wait 6; tap; wait 0.5; " + string.Concat(Enumerable.Repeat("tap; wait 0.2; ", 20)) + "screen", "--offline");
            // A score starting with a digit from 1 to 9 proves platforms were broken even though
            // no sound played.
            Assert.Matches("text Score: [1-9]", Screens(run)[0]);
            Assert.DoesNotContain("[MasterAudio] play sound", run);
            Assert.DoesNotContain("[MasterAudio] play playlist clip", run);
        }

        [Fact]
        public void TheSignInWindowSignsUpAndKeepsItselfOpenOnAWrongPassword()
        {
            var data = GameRun.NewData();
            // The first SignUpBtn click has both fields empty. The second follows typed e-mail and
            // password. Screens come before, between and after them.
            var first = GameRun.Run(data, "wait 10; screen; click SignUpBtn; wait 1; screen; type EmailInput ann@example.com; type PasswordInput secret1; click SignUpBtn; wait 1; screen", "--offline");
            var s = Screens(first);
            Assert.Contains("panel AuthenticationWindow", s[0]);
            Assert.Contains("button SignUpBtn", s[0]);
            // An empty e-mail is refused and stores no account: the window stays, and the next sign-up is the first uid.
            Assert.Contains("[FirebaseAuth] create  failed: MissingEmail", first);
            Assert.Contains("panel AuthenticationWindow", s[1]);
            // The uid is uid000001 because the empty attempt stored no account.
            Assert.Contains("[FirebaseAuth] created user ann@example.com (uid uid000001)", first);
            Assert.Contains("[FirebaseAuth] signed in ann@example.com (uid uid000001)", first);
            Assert.DoesNotContain("panel AuthenticationWindow", s[2]);

            // The second run reuses the account: first a wrong password, then the right one.
            var second = GameRun.Run(data, "wait 10; type EmailInput ann@example.com; type PasswordInput wrong; click SignInBtn; wait 1; screen; type PasswordInput secret1; click SignInBtn; wait 1; screen", "--offline");
            s = Screens(second);
            Assert.Contains("sign in ann@example.com failed: WrongPassword", second);
            // A failed sign-in is logged as an error under the name
            // CreateUserWithEmailAndPasswordAsync.
            Assert.Contains("[Error] CreateUserWithEmailAndPasswordAsync encountered an error", second);
            Assert.Contains("panel AuthenticationWindow", s[0]);
            // After the failure, the wrong password stays in its field.
            Assert.Contains("input PasswordInput: wrong", s[0]);
            Assert.Contains("[FirebaseAuth] signed in ann@example.com (uid uid000001)", second);
            Assert.DoesNotContain("panel AuthenticationWindow", s[1]);
        }

        [Fact]
        public void UnlinkingKeepsTheWindowForALinkAndAnAnonymousStartClosesIt()
        {
            var data = GameRun.NewData();
            // Online, the first start's window comes up after the automatic sign-in, filled with the device account.
            var output = GameRun.Run(data, "wait 10; click UnlinkBtn; wait 1; screen; type EmailInput bob@example.com; type PasswordInput pw; click LinkBtn; wait 1; screen");
            var s = Screens(output);
            // Without --offline the device account is signed in automatically, so UnlinkBtn acts
            // on uid000001.
            Assert.Contains("[FirebaseAuth] unlinked password from uid uid000001", output);
            Assert.Contains("panel AuthenticationWindow", s[0]);
            Assert.Contains("[FirebaseAuth] linked bob@example.com to uid uid000001", output);
            Assert.DoesNotContain("panel AuthenticationWindow", s[1]);
            // A fresh offline profile is used so the anonymous sign-in starts from no account.
            var anonymous = GameRun.Run(GameRun.NewData(), "wait 10; click AnonymousBtn; wait 1; screen", "--offline");
            Assert.Contains("[FirebaseAuth] signed in anonymously", anonymous);
            Assert.DoesNotContain("panel AuthenticationWindow", Screens(anonymous)[0]);
        }

        [Fact]
        public void PauseAfterADailyRewardSchedulesItsNotificationAndResumeCancelsIt()
        {
            var data = GameRun.NewData();
            // The first pause and resume come before any reward, so they must schedule nothing.
            // The second pair follows the day-one take.
            var output = GameRun.Run(data, "wait 10; pause; resume; click DailyBtn; wait 1; click Day1Btn; wait 1; pause; resume", "--offline");
            // RoundtripKind keeps the saved kind of the time, so formatting it below gives the
            // same text the notification log prints.
            var available = DateTime.Parse((string)Player(data)["dailyBonusData"]["AvailableTime"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            var lines = output.Replace("\r", "").Split('\n');
            // The index of the take command splits the log into before and after it.
            int take = Array.IndexOf(lines, "> click Day1Btn");
            Assert.DoesNotContain(lines.Take(take), l => l.Contains("scheduled #"));
            // The "Daily bonus refreshed" notification is set for the exact AvailableTime stored
            // in the profile.
            Assert.Contains($"\"Hey!\" \"Daily bonus refreshed\" at {available:yyyy-MM-dd HH:mm:ss}", output);
            Assert.DoesNotContain("Daily quest refreshed", output);
            // Resume cancels the pending notification, and the count of 1 shows only the daily one
            // was scheduled.
            Assert.Contains("> resume\n[AndroidNotifications] cancelled all (1 scheduled)", output.Replace("\r", ""));
        }
    }
}
