// Test helper: runs the start command as a user does, with typed commands on stdin, in a data folder of its own; returns what it printed.
using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Game.Tests
{
    public static class GameRun
    {
        public static string NewData()
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Run(string data, string commands, string args = "")
        {
            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Host.dll")}\" --data \"{data}\" {args}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            using var process = Process.Start(start);
            var stderr = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEndAsync();
            process.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
            process.StandardInput.Close();
            if (!process.WaitForExit(180_000)) { process.Kill(true); throw new TimeoutException(output.Result); }
            return output.Result + stderr.Result;
        }

        static readonly Lazy<string> pastTutorialPrefs = new Lazy<string>(() =>
        {
            var data = NewData();
            Run(data, "wait 10", "--offline");
            EditPlayer(data, p => p["IsTutorial"] = false);
            return File.ReadAllText(Path.Combine(data, "prefs.json"));
        });

        /// <summary>A data folder whose profile is past the tutorial (a start's save with IsTutorial false), edited further if asked.</summary>
        public static string PastTutorial(Action<JObject> edit = null)
        {
            var data = NewData();
            File.WriteAllText(Path.Combine(data, "prefs.json"), pastTutorialPrefs.Value);
            if (edit != null) EditPlayer(data, edit);
            return data;
        }

        /// <summary>Edits the saved PlayerData JSON, as a save from an earlier session would hold it.</summary>
        public static void EditPlayer(string data, Action<JObject> edit)
        {
            var path = Path.Combine(data, "prefs.json");
            var prefs = JObject.Parse(File.ReadAllText(path));
            var player = JObject.Parse((string)prefs["PlayerData"]);
            edit(player);
            prefs["PlayerData"] = player.ToString(Newtonsoft.Json.Formatting.None);
            File.WriteAllText(path, prefs.ToString());
        }

        /// <summary>The saved player data (PlayerPrefs "PlayerData") as JSON text.</summary>
        public static string SavedPlayer(string data)
        {
            var prefs = JObject.Parse(File.ReadAllText(Path.Combine(data, "prefs.json")));
            return (string)prefs["PlayerData"];
        }
    }
}
