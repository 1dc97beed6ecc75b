// Stand-in for Unity's global services: Time, Input, PlayerPrefs (written through to a file),
// Application, Screen, QualitySettings, Handheld and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = unscaledTime = deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode { None, Backspace, Escape, Space }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    // The host sets what is pressed; keys pressed "down" last one frame.
    public static class Input
    {
        private static readonly HashSet<string> down = new HashSet<string>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 acceleration { get; set; }

        private static string Name(KeyCode key) { return key.ToString().ToLowerInvariant(); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(Name(key)); }
        public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
        // The host presses keys for one frame, so a key is held while it is down.
        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
        public static bool GetKey(string name) { return GetKeyDown(name); }

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static void PressKey(string name) { down.Add(name.ToLowerInvariant()); }

        internal static void EndFrame() { down.Clear(); }

        internal static void Reset()
        {
            down.Clear();
            touches.Clear();
            acceleration = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static bool loaded;

        // The file named by the PLAYERPREFS_FILE environment variable, else one in the working folder.
        public static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt"); }
        }

        internal static void Load()
        {
            values.Clear();
            loaded = true;
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        private static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }

        private static string Get(string key)
        {
            if (!loaded) Load();
            string v;
            return values.TryGetValue(key, out v) ? v : null;
        }

        private static void Set(string key, string typeAndValue)
        {
            if (!loaded) Load();
            values[key] = typeAndValue;
            Save();
        }

        public static bool HasKey(string key) { return Get(key) != null; }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key);
            return v != null && v.StartsWith("i:") ? int.Parse(v.Substring(2), CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key);
            return v != null && v.StartsWith("f:") ? float.Parse(v.Substring(2), CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }

        public static void DeleteAll()
        {
            values.Clear();
            loaded = true;
            Save();
        }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Settable here and Android unless changed; in Unity it is read-only and reports the
        /// platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        /// <summary>
        /// Only prints the address; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.Print("[open url] " + url); }

        /// <summary>
        /// The process keeps running: this only broadcasts OnApplicationQuit, prints and raises the
        /// host's flag, where a Unity player would shut down.
        /// </summary>
        public static void Quit()
        {
            EngineHost.Broadcast("OnApplicationQuit");
            EngineHost.Print("[quit]");
            EngineHost.QuitRequested = true;
        }

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        public static void SetResolution(int w, int h, bool fullscreen) { SetResolution(w, h, fullscreen, 0); }

        /// <summary>
        /// The fullscreen flag and refresh rate are ignored; Unity also applies them to the
        /// display.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate)
        {
            width = w;
            height = h;
        }
    }

    public static class QualitySettings
    {
        private static int level = 2;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        /// <summary>
        /// Plays nothing and always reports success; on a device Unity shows the movie.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            EngineHost.Print("[movie] " + path);
            return true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Print(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Printed as an ordinary line with an "Error: " prefix; Unity records it as an error-level
        /// log entry.
        /// </summary>
        public static void LogError(object message) { EngineHost.Print("Error: " + message); }
    }
}
