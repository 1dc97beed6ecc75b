using System;
using System.IO;
using System.Reflection;
using UnityEngine;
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
            foreach (Type t in typeof(GameConstants).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                t.TypeInitializer?.Invoke(null, null);
            }
        }

        public void Dispose()
        {
            File.Delete(prefsFile);
        }
    }
}
