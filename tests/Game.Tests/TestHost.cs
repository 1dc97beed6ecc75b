using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts the player afresh: no objects, the game's static fields at their initial
    /// values, and PlayerPrefs in a new empty file.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        private readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

        protected EngineTest()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
            Restart();
        }

        /// <summary>
        /// Quits and starts the game again: objects and statics go, saved PlayerPrefs stay.
        /// </summary>
        protected static void Restart()
        {
            EngineHost.Reset();
            UnityEngine.Random.InitState(7);
            if (initialStatics == null)
            {
                initialStatics = new Dictionary<FieldInfo, object>();
                foreach (Type t in typeof(GameConstants).Assembly.GetTypes())
                {
                    if (t.IsGenericTypeDefinition) continue;
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = f.GetValue(null);
                }
            }
            foreach (var pair in initialStatics) pair.Key.SetValue(null, pair.Value);
        }

        private static Dictionary<FieldInfo, object> initialStatics;

        /// <summary>
        /// Starts the game as the example does and lets the splash hand over to the main menu.
        /// </summary>
        protected static void StartGame()
        {
            Example.Scenes.Register();
            SceneManager.LoadScene(0);
            EngineHost.Run(1f);
        }

        protected static void Click(string button)
        {
            Assert.True(Example.Program.Click(button), "no button " + button);
        }

        protected static void Wait(float seconds) { EngineHost.Run(seconds); }

        protected static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.AllObjectsInScene())
                if (go.name == name) return go;
            return null;
        }

        protected static T Find<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

        protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>
        /// A typed command of the example, such as "press Action" or "down AimButton".
        /// </summary>
        protected static void Do(string command) { Example.Program.Run(command.Split(' ')); }

        /// <summary>
        /// Picks a sport and difficulty on the selection screen and plays it, as a player does.
        /// </summary>
        protected static void EnterRound(int sport, int difficulty = 0)
        {
            // Sport i opens with the i-th ad unlock.
            PlayerPrefs.SetInt("unLockLevels", sport);
            StartGame();
            Click("Chapters");
            Click("LevelSelected" + sport);
            Click("ChangeDifficultyMode" + difficulty);
            Click("NextScreen");
            Wait(8.5f);
            Click("LoadNow");
            Wait(0.5f);
        }

        protected static bool Printed(string line) { return EngineHost.Printed.Contains(line); }

        public void Dispose()
        {
            File.Delete(prefsFile);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
