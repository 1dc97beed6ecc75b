// Stand-in for the Unity player loop, and the small host API that the example and tests use:
// register scenes, run frames of game time, reset between tests, see printed lines and exceptions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Component> all = new List<Component>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly List<Action> endOfFrame = new List<Action>();
        private static int building;
        private static float fixedAccumulator;

        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static readonly List<string> Printed = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static Scene ActiveScene { get; internal set; }
        public static event Action<string> Output;

        private sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
        }

        public static void Print(string line)
        {
            Printed.Add(line);
            if (Output != null) Output(line);
            else Console.WriteLine(line);
        }

        internal static void ReportException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Print(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        // Builds objects as a scene file would: fields are wired before any Awake or OnEnable runs.
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            foreach (GameObject go in roots.ToArray()) Refresh(go);
        }

        // Destroys every object and clears the engine's state, as a fresh start of the player.
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                go.keepOnLoad = false;
                DestroyNow(go);
            }
            roots.Clear();
            all.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            endOfFrame.Clear();
            Exceptions.Clear();
            Printed.Clear();
            fixedAccumulator = 0;
            QuitRequested = false;
            ActiveScene = default(Scene);
            Time.Reset();
            Input.Reset();
            Application.platform = RuntimePlatform.Android;
            PlayerPrefs.Load();
            SceneManager.Reset();
            AudioListener.volume = 1f;
            QualitySettings.SetQualityLevel(2);
            Screen.SetResolution(1280, 720, true);
            GUI.color = Color.white;
            ConsoliAds.Reset();
            Physics.Reset();
            GameAnalyticsSDK.GameAnalytics.Events.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.BeginFrame(FrameTime);
            StartPending();
            float frameDelta = Time.deltaTime;
            fixedAccumulator += frameDelta;
            // Inside the fixed step deltaTime is the fixed step, as in Unity.
            Time.deltaTime = Time.fixedDeltaTime;
            // Runs every fixed step that is owed, with no cap, whereas Unity limits the catch-up
            // by Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            Send("Update");
            RunInvokes();
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !Object.Alive(co.owner)) continue;
                if (co.Ready()) co.Step();
            }
            coroutines.RemoveAll(c => c.done || !Object.Alive(c.owner));
            Send("LateUpdate");
            // OnGUI is called once per frame here, whereas Unity calls it at least twice per
            // frame, once for layout and once per event such as repaint.
            Send("OnGUI");
            EndFrame();
            Input.EndFrame();
        }

        // Behaviours get their Start before their first Update, and before any input reaches them.
        public static void StartPending()
        {
            foreach (MonoBehaviour mb in Live())
                if (!mb.started && mb.isActiveAndEnabled) Start(mb);
        }

        private static void EndFrame()
        {
            foreach (var pair in destroyQueue.ToArray())
            {
                // Delayed destroys are carried out after OnGUI, at the end of the frame, so OnGUI
                // still sees these objects. Unity destroys them after the Update loop, before
                // rendering.
                if (pair.Value > Time.time) continue;
                destroyQueue.Remove(pair);
                if (Object.Alive(pair.Key)) DestroyNow(pair.Key);
            }
            Action[] due = endOfFrame.ToArray();
            endOfFrame.Clear();
            foreach (Action a in due) Guard(a);
        }

        internal static void AtEndOfFrame(Action a) { endOfFrame.Add(a); }

        private static IEnumerable<MonoBehaviour> Live() { return Live<MonoBehaviour>(); }

        // Live components of a kind on active objects (behaviours also when disabled).
        internal static T[] Live<T>() where T : Component
        {
            return all.OfType<T>().Where(c => Object.Alive(c) && (c is MonoBehaviour || c.gameObject.activeInHierarchy)).ToArray();
        }

        private static void Start(MonoBehaviour mb)
        {
            mb.started = true;
            MethodInfo m = FindMethod(mb.GetType(), "Start", 0);
            if (m == null) return;
            object result = Call(mb, m, null);
            if (result is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Live()) CallIfPresent(mb, message);
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.started || !mb.isActiveAndEnabled) continue;
                MethodInfo m = FindMethod(mb.GetType(), message, 0);
                if (m != null) Call(mb, m, null);
            }
        }

        private static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (!Object.Alive(inv.target))
                {
                    invokes.Remove(inv);
                    continue;
                }
                if (Time.time < inv.due || (inv.target.isActiveAndEnabled && !inv.target.started)) continue;
                if (inv.repeat > 0) inv.due += inv.repeat;
                else invokes.Remove(inv);
                MethodInfo m = FindMethod(inv.target.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.target, m, null);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == target && (method == null || i.method == method));
        }

        // A message method is looked up on the class first, then its bases, whatever its visibility.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount) return m;
            }
            return null;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (Exception e)
            {
                ReportException(e);
                return null;
            }
        }

        // Runs a callback as the player does: an exception is printed and the frame goes on.
        internal static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                ReportException(e);
            }
        }

        internal static bool CallMessage(MonoBehaviour mb, string method, object value)
        {
            MethodInfo m = value != null ? FindMethod(mb.GetType(), method, 1) : null;
            if (m != null)
            {
                Call(mb, m, new[] { value });
                return true;
            }
            m = FindMethod(mb.GetType(), method, 0);
            if (m == null) m = FindMethod(mb.GetType(), method, 1);
            if (m == null) return false;
            object result = Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            if (result is System.Collections.IEnumerator routine && mb.isActiveAndEnabled) mb.StartCoroutine(routine);
            return true;
        }

        // Calls a message such as OnTriggerEnter on every live behaviour of the object, disabled
        // ones too, as Unity sends them.
        internal static void SendToBehaviours(GameObject go, string method, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !Object.Alive(mb)) continue;
                MethodInfo m = FindMethod(mb.GetType(), method, arg == null ? 0 : 1);
                if (m != null) Call(mb, m, arg == null ? null : new[] { arg });
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static void Register(Component c) { all.Add(c); }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) Collect(root.transform, list);
            return list;
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            if (!Object.Alive(t.gameObject)) return;
            list.Add(t.gameObject);
            foreach (Transform c in t.children) Collect(c, list);
        }

        public static IEnumerable<GameObject> AllObjectsInScene() { return AllObjects(); }

        // Brings behaviours in line with their object's activation: Awake on first activation,
        // then OnEnable; OnDisable when deactivated or disabled; coroutines stop with the object.
        internal static void Refresh(GameObject go, bool children = true)
        {
            if (building > 0 || !Object.Alive(go)) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && !(c is MonoBehaviour) && Object.Alive(b))
                {
                    bool run = go.activeInHierarchy && b.enabled;
                    if (run != b.enabledState)
                    {
                        b.enabledState = run;
                        if (run) b.OnEngineEnable();
                        else b.OnEngineDisable();
                    }
                }
                if (!(c is MonoBehaviour mb) || !Object.Alive(mb)) continue;
                if (active && !mb.awoken)
                {
                    mb.awoken = true;
                    CallIfPresent(mb, "Awake");
                    if (!Object.Alive(mb) || !go.activeInHierarchy) continue;
                }
                bool shouldRun = go.activeInHierarchy && mb.enabled;
                if (shouldRun && !mb.enabledState)
                {
                    mb.enabledState = true;
                    CallIfPresent(mb, "OnEnable");
                }
                else if (!shouldRun && mb.enabledState)
                {
                    mb.enabledState = false;
                    if (!go.activeInHierarchy) mb.StopAllCoroutines();
                    CallIfPresent(mb, "OnDisable");
                }
            }
            if (children)
                foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        private static void CallIfPresent(MonoBehaviour mb, string method)
        {
            MethodInfo m = FindMethod(mb.GetType(), method, 0);
            if (m != null) Call(mb, m, null);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            // A Transform on its own is left as it is with no message, whereas Unity logs an error
            // when asked to destroy one.
            if (obj is GameObject go) DestroyObject(go, true);
            else if (obj is Component c && !(c is Transform)) DestroyComponent(c);
            else if (!(obj is Component)) obj.destroyed = true;
        }

        private static void DestroyObject(GameObject go, bool detach)
        {
            if (!Object.Alive(go)) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyObject(child.gameObject, false);
            foreach (Component c in go.components.ToArray())
                if (!(c is Transform)) DestroyComponent(c);
            go.destroyed = true;
            go.transform.destroyed = true;
            if (detach) go.transform.Detach();
            roots.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (!Object.Alive(c)) return;
            if (c is Behaviour b && !(c is MonoBehaviour) && b.enabledState)
            {
                b.enabledState = false;
                b.OnEngineDisable();
            }
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledState)
                {
                    mb.enabledState = false;
                    CallIfPresent(mb, "OnDisable");
                }
                if (mb.awoken) CallIfPresent(mb, "OnDestroy");
                mb.StopAllCoroutines();
                CancelInvoke(mb, null);
            }
            c.destroyed = true;
            all.Remove(c);
        }

        // Replaces the current scene by a registered one, keeping DontDestroyOnLoad roots.
        internal static void LoadSceneNow(int buildIndex)
        {
            KeyValuePair<string, Action> scene;
            if (!scenes.TryGetValue(buildIndex, out scene))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in roots.ToArray())
                if (!go.keepOnLoad) DestroyNow(go);
            ActiveScene = new Scene(scene.Key);
            Print("[scene] " + scene.Key + " loaded");
            Build(scene.Value);
            foreach (MonoBehaviour mb in Live())
            {
                MethodInfo m = FindMethod(mb.GetType(), "OnLevelWasLoaded", 1);
                if (m != null && mb.gameObject.activeInHierarchy) Call(mb, m, new object[] { buildIndex });
            }
        }
    }
}
