// Host: the start; does what Unity would do for this game: builds the scenes, loads PreGameScene, steps frames and reads typed commands.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "data";
            int seed = 1;
            bool offline = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": data = args[++i]; break;
                    case "--seed": seed = int.Parse(args[++i]); break;
                    case "--offline": offline = true; break;
                    default: Console.Error.WriteLine("usage: Host [--data DIR] [--offline] [--seed N]"); return 2;
                }
            }
            Start(Path.GetFullPath(data), seed, offline);
            var commands = new Commands();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                commands.Execute(line);
            }
            if (!Engine.QuitRequested) Engine.SendQuit();
            return 0;
        }

        /// <summary>A new world: data folder, seed, reachability, the scene builders; then PreGameScene, whose Loader starts everything.</summary>
        public static void Start(string data, int seed, bool offline)
        {
            Engine.Reset(data, seed);
            Engine.Reachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            Engine.RegisterScene("PreGameScene", PreGameScene.Create);
            Engine.RegisterScene("MenuScene", MenuScene.Create);
            Engine.RegisterScene("GameScene", GameScene.Create);
            Engine.RunOnMain(() => SceneManager.LoadScene("PreGameScene"));
        }
    }
}
