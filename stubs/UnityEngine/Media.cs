// Stand-in for Unity's audio, animation and rendering types. Clips, models and textures are art and
// absent: an AudioSource tracks what it plays, an Animator keeps its parameters but moves nothing,
// renderers keep their settings and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    // Prints what it plays and when it stops; with no clip lengths a sound plays until stopped.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        private string Sound(AudioClip c) { return c != null ? c.name : name; }

        public void Play()
        {
            isPlaying = true;
            EngineHost.Print("[sound] " + Sound(clip) + (loop ? " loops" : " plays"));
        }

        public void Stop()
        {
            if (isPlaying) EngineHost.Print("[sound] " + Sound(clip) + " stops");
            isPlaying = false;
        }

        /// <summary>
        /// Pausing is a full stop here: it prints that the sound stops and keeps no position,
        /// whereas after Unity's Pause, UnPause resumes from where it paused.
        /// </summary>
        public void Pause() { Stop(); }

        internal override void OnEngineEnable() { if (playOnAwake) Play(); }
        internal override void OnEngineDisable() { Stop(); }

        public void PlayOneShot(AudioClip oneShot)
        {
            isPlaying = true;
            EngineHost.Print("[sound] " + Sound(oneShot) + " plays");
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        public float speed = 1f;

        /// <summary>
        /// This hash gives ids that differ from Unity's for the same name, so ids used here must
        /// come from this method, not from Unity.
        /// </summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = 17;
                foreach (char c in name) h = h * 31 + c;
                return h;
            }
        }

        private T Get<T>(int id)
        {
            object v;
            return parameters.TryGetValue(id, out v) && v is T t ? t : default(T);
        }

        /// <summary>
        /// Any name is accepted and stored, while Unity logs a warning when the Animator has no
        /// parameter of that name.
        /// </summary>
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }
        /// <summary>
        /// A trigger stays true until it is set again, since nothing consumes it; in Unity a
        /// transition resets a trigger when it fires.
        /// </summary>
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { parameters[id] = true; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal Renderer owner;

        internal Material Instance(Renderer renderer)
        {
            Material copy = new Material { name = name + " (Instance)", owner = renderer };
            foreach (KeyValuePair<string, Texture> t in textures) copy.textures[t.Key] = t.Value;
            return copy;
        }

        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
    }

    public class Renderer : Component
    {
        private Material[] assigned = new Material[0];

        // Reading gives this renderer its own copies of its materials, made on first access, and
        // returns a copy of the array, as Unity does.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < assigned.Length; i++)
                    if (assigned[i] != null && assigned[i].owner != this) assigned[i] = assigned[i].Instance(this);
                return (Material[])assigned.Clone();
            }
            set { assigned = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Skybox : Behaviour { }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    // Immediate-mode GUI: keeps the colour and depth; drawing is recorded for the host to read.
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        public static string lastLabel { get; private set; }

        public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
