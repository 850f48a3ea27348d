using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the host on a fresh data folder and runs its commands, as a player at the console would.</summary>
    public sealed class GameHost : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;
        readonly Commands commands;
        public readonly string Data;

        public GameHost(string data = null)
        {
            Data = data ?? Path.Combine(Path.GetTempPath(), "cafe-test-" + Guid.NewGuid().ToString("N"));
            Console.SetOut(output);
            // A new process would start with no profile in memory.
            Cyvatix.Profiles.ProfilesManager.Instance.UnloadAllProfiles();
            Program.Boot(Data);
            commands = new Commands(output);
        }

        /// <summary>Runs the command lines and returns what the host and the game printed meanwhile.</summary>
        public string Run(params string[] lines)
        {
            int start = output.GetStringBuilder().Length;
            foreach (string line in lines) commands.Execute(line);
            return output.ToString().Substring(start);
        }

        /// <summary>Plays from the main menu as a new player: a profile is made and the game goes on to the meta map.</summary>
        public GameHost Play()
        {
            Run("call MainMenuManager.Play", "wait 1", "type InputName Bob", "call UIPanelCreatingProfile.Create", "wait 4");
            return this;
        }

        /// <summary>All that was printed since the start.</summary>
        public string Log => output.ToString();

        public int Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;

        public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

        public void Dispose()
        {
            Console.SetOut(console);
            Scenes.Trophies = true; Scenes.Collector = false; Scenes.Survey = false;
        }
    }
}
