// Test helper: runs the start command as a user does, with typed commands on stdin, in a data folder of its own; returns what it printed.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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

        /// <summary>From the menu into GameScene; the first tap after the loader's fade starts the run.</summary>
        public const string Start = "wait 10; click PlayBtn; wait 6; tap; wait 0.5; ";

        public static string Taps(int count, string every = "0.2", string after = "") => string.Concat(Enumerable.Repeat("tap; wait " + every + "; " + after, count));

        /// <summary>What each `screen` command printed, in order.</summary>
        public static string[] Screens(string output) => output.Split("> screen").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();

        public static int Count(string output, string line) => Regex.Matches(output, Regex.Escape(line)).Count;

        /// <summary>The number a `screen` shows in the text named so.</summary>
        public static int Number(string screen, string text) => int.Parse(Regex.Match(screen, "text " + text + ": (\\d+)").Groups[1].Value);

        public static JObject Player(string data) => JObject.Parse(SavedPlayer(data));

        /// <summary>The saved player data (PlayerPrefs "PlayerData") as JSON text.</summary>
        public static string SavedPlayer(string data)
        {
            var prefs = JObject.Parse(File.ReadAllText(Path.Combine(data, "prefs.json")));
            return (string)prefs["PlayerData"];
        }
    }
}
