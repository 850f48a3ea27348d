// The start: loads scene 0 and reads the player's commands from standard input (see README.md).
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int data = Array.IndexOf(args, "--data");
            // The edition, as a build's flags would set it.
            Scenes.Collector |= args.Contains("--collector");
            Scenes.Survey |= args.Contains("--survey");
            Scenes.Trophies &= !args.Contains("--no-trophies");
            Boot(data >= 0 && data + 1 < args.Length ? args[data + 1] : "save");
            var commands = new Commands(Console.Out);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
                if (!commands.Execute(line)) break;
            return 0;
        }

        /// <summary>Sets the data folder, hands the scene table to the engine and loads scene 0.</summary>
        public static void Boot(string dataFolder)
        {
            Engine.Reset();
            Application.SetPersistentDataPath(dataFolder);
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            Engine.SceneNames = Scenes.Names;
            Engine.SceneBuilder = Scenes.Build;
            Scenes.RegisterPrefabs();
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            Engine.Run(1f);
        }
    }
}
