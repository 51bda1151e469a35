// Tests: the sheet data as DB reads it, and the player data's save format.
using System.IO;
using System.Linq;
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using Google2u;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another. This matters because the engine
    /// and scene lists are static and shared.
    /// </summary>
    [Collection("In-process engine")]
    public class DataTests
    {
        /// <summary>
        /// Finds the first row whose first cell is the id, and throws if none matches. An array is
        /// returned so that cells can be overwritten before being fed back to a sheet.
        /// </summary>
        static string[] Row(string sheet, string id) =>
            Build.ReadCsv(Path.Combine(System.AppContext.BaseDirectory, "Google2u", "Sheets", sheet + ".csv")).First(r => r[0] == id).ToArray();

        [Fact]
        public void DbGivesTheSheetRowsAShortColourCellLeavesItsChannelsZeroAndSerializerRoundTripsThePlayer()
        {
            Engine.Reset(GameRun.NewData(), 1);
            Engine.RegisterScene("Data", () => { var db = Build.Obj("DB"); Build.Sheets(db); db.AddComponent<DB>(); });
            Engine.RunOnMain(() => UnityEngine.SceneManagement.SceneManager.LoadScene("Data"));

            var zone = Row("AllLevelData", "id_2");
            var level = DB.GameData.GetLevelData(2);
            Assert.Equal(int.Parse(zone[3]), level.PlatformCount);
            // List cells are split on '|' here and on ';' in the bonus timing cells, matching how
            // each sheet column is written.
            Assert.Equal(zone[13].Split('|').Select(int.Parse), level.AvailableBonusID);
            var bonusRow = Row("AllBonusData", "MultiplierZone");
            var bonus = DB.GameData.GetBonusData(SpecialZoneType.MultiplierZone);
            Assert.Equal(bonusRow[5].Split(';').Select(int.Parse), bonus.BonusTime);
            Assert.Equal(bonusRow[6].Split(';').Select(int.Parse), bonus.UpgradePrice);
            // Only the red channel of the first part of the colour cell is compared, after
            // converting to Color32 to get byte channels.
            Assert.Equal(byte.Parse(bonusRow[7].Split('|')[0]), ((Color32)bonus.StartBackColor).r);
            var shortColors = Row("AllLevelData", "id_2");
            // An empty colour cell gives all four channels 0. A two-part cell such as "40|90"
            // fills red and green, and blue and alpha stay 0.
            shortColors[22] = "";
            shortColors[23] = "40|90";
            var sheet = new GameObject("Sheet").AddComponent<AllLevelData>();
            sheet.AddRowGeneric(shortColors.ToList());
            Assert.Equal(new Color32(0, 0, 0, 0), sheet.Rows[0]._StartBackColor);
            Assert.Equal(new Color32(40, 90, 0, 0), sheet.Rows[0]._EndBackColor);
            Assert.Equal(Row("LocalizationData", "ID_DAY_X")[7], DB.Localize(LocalizationData.rowIds.ID_DAY_X));
            // An id that is not in the sheet comes back unchanged.
            Assert.Equal("NO_SUCH_ID", DB.Localize("NO_SUCH_ID"));

            var player = PlayerDataManager.PlayerData;
            player.MaxCompletedLevel = 7;
            player.resources[ResourceType.Rhythm] = 35;
            // Serializes the live player data and reads it back, checking that levels, resources,
            // daily data and bonus levels survive.
            var copy = (PlayerData)Serializer.Deserialize(typeof(PlayerData), Serializer.Serialize(typeof(PlayerData), player));
            Assert.Equal(7, copy.MaxCompletedLevel);
            Assert.Equal(35, copy.resources[ResourceType.Rhythm]);
            Assert.Equal(player.dailyBonusData.DailyRewards.Keys, copy.dailyBonusData.DailyRewards.Keys);
            Assert.Equal(player.dailyQuestData.Reward.Value, copy.dailyQuestData.Reward.Value);
            Assert.Equal(player.bonusUpgradeData.currentBonusLevels, copy.bonusUpgradeData.currentBonusLevels);
        }
    }
}
