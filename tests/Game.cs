// Test helper: a run of the game through the host's Session on its own data folder, with its output kept.
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Game : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        readonly bool ownsFolder;

        public string DataDir { get; }
        public Session Session { get; private set; }

        public Game(string dataDir = null, string version = "1.0", bool signInFails = false, bool debugBuild = false, string editorScene = null, bool toMenu = true)
        {
            ownsFolder = dataDir == null;
            DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            UnityEngine.Purchasing.TestPayments.Clear();
            Session = new Session(new EngineSettings { DataDir = DataDir, Version = version, SignInFails = signInFails, Output = output }, debugBuild, editorScene);
            if (toMenu && editorScene == null) Run("wait 3");
        }

        /// <summary>Runs commands as typed at the host.</summary>
        public Game Run(params string[] commands)
        {
            foreach (string c in commands) Session.Execute(c);
            return this;
        }

        public string Output => output.ToString();

        /// <summary>The output since the given length of it.</summary>
        public string OutputSince(int mark) => Output.Substring(mark);

        public string Show() => Session.Show();

        public static PlayerManager Player => Find<PlayerManager>();

        /// <summary>Runs frames until the condition holds, at most the given seconds; false if it never did.</summary>
        public bool WaitUntil(System.Func<bool> condition, float seconds = 30)
        {
            for (int frame = 0; frame < seconds * Engine.FramesPerSecond; frame++)
            {
                if (condition()) return true;
                Engine.Frame();
            }
            return condition();
        }

        /// <summary>Runs until the player has run to x.</summary>
        public Game RunTo(float x)
        {
            Assert.True(WaitUntil(() => Player != null && Player.IsPlaying() && Player.transform.position.x >= x), "the player did not reach x " + x);
            return this;
        }

        public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

        public static GameObject Active(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public SaveData Save => Find<SaveManager>().saveData;

        /// <summary>Quits and starts again on the same data folder, as a second launch.</summary>
        public Game Restart(string version = "1.0", bool signInFails = false, bool debugBuild = false)
        {
            Run("quit");
            return new Game(DataDir, version, signInFails, debugBuild);
        }

        public void Dispose()
        {
            if (ownsFolder && Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        }
    }
}
