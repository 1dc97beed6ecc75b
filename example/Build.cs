using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Example
{
    /// <summary>
    /// Makes scene objects as the editor would: named objects under a parent, UI parts, buttons
    /// named after the handler their onClick calls.
    /// </summary>
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        public static GameObject Panel(string name, Transform parent, bool active = false)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        // Makes the object take the touch of what it is drawn over (see Cover).
        public static GameObject Covering(GameObject go, bool wholeScreen = true)
        {
            go.AddComponent<Cover>().wholeScreen = wholeScreen;
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = Panel(name, parent, true).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent, float fill = 1f)
        {
            Image i = Panel(name, parent, true).AddComponent<Image>();
            i.fillAmount = fill;
            return i;
        }

        public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
        {
            Button b = Panel(name, parent, active).AddComponent<Button>();
            if (onClick != null)
            {
                b.onClick.AddListener(onClick);
            }
            return b;
        }

        // An on-screen touch-control button: pointer down and up press and release the virtual
        // button of its name.
        public static GameObject TouchButton(string name, Transform parent)
        {
            GameObject go = Panel(name, parent, true);
            PointerEvents pointer = go.AddComponent<PointerEvents>();
            pointer.onDown.AddListener(() => CrossPlatformInputManager.SetButtonDown(name));
            pointer.onUp.AddListener(() => CrossPlatformInputManager.SetButtonUp(name));
            return go;
        }

        // Sets a private [SerializeField] field, as the inspector does.
        public static void Field(object target, string name, object value)
        {
            target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
        }

        // A box collider; triggers detect the player passing through.
        public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        public static GameObject Listener()
        {
            GameObject go = Obj("AudioListener");
            go.AddComponent<AudioListener>();
            return go;
        }

        // A source whose clip is named after the object, or as given.
        public static AudioSource Audio(GameObject go, bool loop = false, bool playing = false, string clip = null)
        {
            AudioSource a = go.AddComponent<AudioSource>();
            a.clip = new AudioClip { name = clip ?? go.name };
            a.loop = loop;
            a.playOnAwake = playing;
            return a;
        }
    }
}
