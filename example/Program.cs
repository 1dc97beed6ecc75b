/*
 * Runs the game from a console: Main subscribes Print to the engine's output, registers the
 * scenes, loads build scene 0, runs one frame, and then hands each typed line to Run until the
 * game asks to quit, input ends or "quit" is typed. Most commands end by advancing the engine at
 * least one frame so their effects take place before the next command. Visible, CoverOf and
 * Reachable decide which objects a command may touch: an object must be active, must not be slid
 * off the canvas, and must not lie under a later shown Cover. Cover and PointerEvents are marker
 * components that scene objects carry for these checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Example
{
    /// <summary>
    /// The host's part: starts at build scene 0, runs frames and takes one command a line.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Printed by the help command; each name here must match a case in Run.
        /// </summary>
        private const string Help = @"commands:
  click NAME          click the button NAME (its onClick)
  down NAME / up NAME pointer down / up on the object NAME
  key NAME            press a key for one frame (escape, space, backspace)
  press NAME          tap a touch-control button (Action, action) for one frame
  hold NAME SECONDS   hold a touch-control button for that many seconds of game time
  tilt X Y            tilt the device (acceleration)
  move X Y Z SECONDS  move the player's body by that offset over that much game time, as its
                      controller and clips would (run, jump, climb)
  wait SECONDS        let that many seconds of game time pass
  show                the scene, the buttons that can be clicked, the visible texts, images and fills
  help, quit";

        /// <summary>
        /// lastLine and repeats hold Print's folding state between calls, and Flush clears both.
        /// </summary>
        private static string lastLine;
        private static int repeats;

        // Prints what the game prints, folding a line repeated frame after frame into a count.
        private static void Print(string line)
        {
            // Only back-to-back equal lines fold: with a, a, a, b, a is printed once, and when b
            // arrives Flush writes "(repeated 2 more times)" before b.
            if (line == lastLine)
            {
                repeats++;
                return;
            }
            Flush();
            Console.WriteLine(line);
            lastLine = line;
        }

        private static void Flush()
        {
            if (repeats > 0)
            {
                Console.WriteLine("  (repeated " + repeats + " more times)");
            }
            repeats = 0;
            // Clearing lastLine means the first line after a flush is always printed, even if it
            // equals the one before.
            lastLine = null;
        }

        public static int Main(string[] args)
        {
            // Subscribed before loading, so lines printed while the first scene starts are caught
            // too.
            EngineHost.Output += Print;
            Scenes.Register();
            SceneManager.LoadScene(0);
            // One frame lets the first scene start before any command is read.
            EngineHost.Frame();
            Console.WriteLine("Type help for the commands.");
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // Empty entries are dropped, so "  click   Play " gives the words click and Play.
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                if (words[0] == "quit")
                {
                    break;
                }
                try
                {
                    Run(words);
                    // Flush runs only when the command succeeds; after a caught error the pending
                    // count is written before the next different line.
                    Flush();
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
                {
                    // A missing argument (IndexOutOfRangeException) or a malformed number
                    // (FormatException) gives this message; any other exception leaves Main.
                    Console.WriteLine("? " + line + " (help lists the commands)");
                }
            }
            return 0;
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same whatever the machine's locale is.
        /// </summary>
        private static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        public static void Run(string[] w)
        {
            EngineHost.StartPending();
            switch (w[0])
            {
                case "help": Console.WriteLine(Help); break;
                case "show": Show(); break;
                case "wait": EngineHost.Run(Number(w[1])); break;
                case "click": Click(w[1]); break;
                case "down": Pointer(w[1], true); break;
                case "up": Pointer(w[1], false); break;
                case "key":
                    Input.PressKey(w[1]);
                    EngineHost.Frame();
                    break;
                // A tap is a hold lasting exactly one frame's time.
                case "press": Hold(w[1], EngineHost.FrameTime); break;
                case "hold": Hold(w[1], Number(w[2])); break;
                case "move":
                    Move(new Vector3(Number(w[1]), Number(w[2]), Number(w[3])), Number(w[4]));
                    break;
                case "tilt":
                    // Only x and y are taken and z is always 0; the frame lets scripts read the
                    // new value.
                    Input.acceleration = new Vector3(Number(w[1]), Number(w[2]), 0);
                    EngineHost.Frame();
                    break;
                default: Console.WriteLine("? " + w[0] + " (help lists the commands)"); break;
            }
        }

        // The canvases scale with the screen from this size, so a slide is measured in it.
        private static readonly Vector2 CanvasSize = new Vector2(800, 600);

        // Shown: active, and not slid off the canvas by a tween.
        private static bool Visible(GameObject g)
        {
            // An object inactive in the hierarchy is never shown, wherever it lies.
            if (!g.activeInHierarchy)
            {
                return false;
            }
            // The object and every ancestor are checked: a RectTransform at least 800 across or
            // 600 up or down from its parent counts as slid off, so a panel at x = -800 hides all
            // its children, while one at x = 799 still shows.
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                if (t is RectTransform && (Mathf.Abs(t.localPosition.x) >= CanvasSize.x || Mathf.Abs(t.localPosition.y) >= CanvasSize.y))
                {
                    return false;
                }
            }
            return true;
        }

        // The topmost shown cover drawn after the object, which takes its touch: a whole-screen
        // one covers all drawn before it, a lock the button it is drawn over.
        private static GameObject CoverOf(GameObject g)
        {
            // Scene order stands for draw order, so later objects are drawn over earlier ones.
            List<GameObject> order = EngineHost.AllObjectsInScene().ToList();
            // Taking the last match picks the topmost cover. A whole-screen cover counts wherever
            // it comes later, a non-whole one only when it is g's child; if g is not found,
            // IndexOf gives -1, so the whole list is searched.
            return order.Skip(order.IndexOf(g) + 1).LastOrDefault(later => later.GetComponent<Cover>() != null && Visible(later)
                && (later.GetComponent<Cover>().wholeScreen || later.transform.parent == g.transform));
        }

        private static bool Covered(GameObject g) { return CoverOf(g) != null; }

        private static bool Reachable(GameObject g) { return Visible(g) && !Covered(g); }

        private static GameObject Find(string name)
        {
            // The first reachable object with the name is taken, so a hidden or covered duplicate
            // is skipped in favour of a later shown one.
            return EngineHost.AllObjectsInScene().FirstOrDefault(g => Reachable(g) && g.name == name);
        }

        // Holds a touch-control button for that much game time (a tap holds it one frame); it takes
        // the touch only while it is shown and uncovered.
        private static void Hold(string name, float seconds)
        {
            // Reachability only gates the press; the press itself goes to the virtual button of
            // that name.
            if (Find(name) == null)
            {
                Console.WriteLine("no button " + name + " to press");
                return;
            }
            CrossPlatformInputManager.SetButtonDown(name);
            EngineHost.Run(seconds);
            CrossPlatformInputManager.SetButtonUp(name);
            // The extra frame lets scripts see the release.
            EngineHost.Frame();
        }

        public static bool Click(string name)
        {
            EngineHost.StartPending();
            // This choice checks visibility but not covers, so a covered button is still found and
            // the cover can be named in the message.
            Button b = EngineHost.AllObjectsInScene().Where(g => Visible(g) && g.name == name)
                .Select(g => g.GetComponent<Button>()).FirstOrDefault(x => x != null && x.interactable);
            GameObject cover = b == null ? null : CoverOf(b.gameObject);
            if (cover != null)
            {
                // The touch goes to what is drawn over the button.
                Console.WriteLine(name + " is covered by " + cover.name);
                // A cover that is itself a button takes the click in its place; otherwise the
                // click is lost and false is returned without the "no button" message.
                b = cover.GetComponent<Button>();
                if (b == null)
                {
                    return false;
                }
            }
            if (b == null)
            {
                Console.WriteLine("no button " + name + " to click");
                return false;
            }
            // onClick is invoked directly, and one frame follows so its effects take place.
            b.onClick.Invoke();
            EngineHost.Frame();
            return true;
        }

        // The player's body moves by the character controller and animation clips, which are absent:
        // this moves it as they would, spread over game time.
        public static void Move(Vector3 offset, float seconds)
        {
            // The body is found by the Player tag, not by name.
            GameObject body = GameObject.FindGameObjectWithTag("Player");
            if (body == null)
            {
                Console.WriteLine("no player to move");
                return;
            }
            // A duration shorter than half a frame still gives one frame.
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / EngineHost.FrameTime));
            // Moving stops early if the game asks to quit.
            for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
            {
                // Each frame adds offset / frames scaled by the time scale, so at scale 1 the full
                // offset is reached, at 0.5 half of it, and while paused the frames pass but the
                // body stays.
                body.transform.position += offset * (Time.timeScale / frames);
                EngineHost.Frame();
            }
        }

        public static void Pointer(string name, bool down)
        {
            GameObject go = Find(name);
            if (go == null)
            {
                Console.WriteLine("no object " + name);
                return;
            }
            // A new, empty event is used each time, so handlers get no pointer position.
            PointerEventData data = new PointerEventData();
            // Down calls only down handlers and up only up handlers, then the matching
            // PointerEvents event fires.
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
            {
                if (down)
                {
                    h.OnPointerDown(data);
                }
            }
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
            {
                if (!down)
                {
                    h.OnPointerUp(data);
                }
            }
            foreach (PointerEvents h in go.GetComponents<PointerEvents>())
            {
                (down ? h.onDown : h.onUp).Invoke();
            }
            EngineHost.Frame();
        }

        public static void Show()
        {
            // "(paused)" is added only when the time scale is exactly zero.
            Console.WriteLine("scene: " + SceneManager.GetActiveScene().name + "   time " + Time.time.ToString("F1") + (Time.timeScale == 0 ? " (paused)" : ""));
            // What a cover hides is not seen.
            List<GameObject> live = EngineHost.AllObjectsInScene().Where(Reachable).ToList();
            // A button is listed only when it is both interactable and enabled, under its object's
            // name.
            IEnumerable<string> buttons = live.Select(g => g.GetComponent<Button>()).Where(b => b != null && b.interactable && b.enabled).Select(b => b.name);
            Console.WriteLine("buttons: " + string.Join(", ", buttons));
            // Objects with PointerEvents or a pointer-down handler are the targets of the down and
            // up commands.
            List<string> pointers = live.Where(g => g.GetComponent<PointerEvents>() != null || g.GetComponent<IPointerDownHandler>() != null).Select(g => g.name).ToList();
            if (pointers.Count > 0)
            {
                Console.WriteLine("down/up: " + string.Join(", ", pointers));
            }
            // Empty texts are skipped, and newlines become spaces so each text stays on one line.
            foreach (Text t in live.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.enabled && t.text.Length > 0))
            {
                Console.WriteLine("  text " + t.name + ": " + t.text.Replace("\n", " "));
            }
            List<Image> images = live.Select(g => g.GetComponent<Image>()).Where(i => i != null && i.enabled).ToList();
            // Images filled to 1 or more are listed by name; partly filled ones follow with two
            // decimals, as in "fill Bar: 0.25".
            List<string> whole = images.Where(i => i.fillAmount >= 1f).Select(i => i.name).ToList();
            if (whole.Count > 0)
            {
                Console.WriteLine("images: " + string.Join(", ", whole));
            }
            foreach (Image i in images.Where(i => i.fillAmount < 1f))
            {
                Console.WriteLine("  fill " + i.name + ": " + i.fillAmount.ToString("F2"));
            }
        }
    }

    /// <summary>
    /// A graphic that takes the touch, as a raycast target does: a whole-screen panel from all that
    /// is drawn before it, a lock from the button it is drawn over (its parent).
    /// </summary>
    public class Cover : MonoBehaviour
    {
        /// <summary>
        /// True covers everything drawn before it; false covers only its parent.
        /// </summary>
        public bool wholeScreen = true;
    }

    /// <summary>
    /// Pointer down/up wiring on an object, as an EventTrigger set in the inspector gives it.
    /// </summary>
    public class PointerEvents : MonoBehaviour
    {
        /// <summary>
        /// Pointer invokes these with no arguments, after any pointer handlers on the same object.
        /// </summary>
        public UnityEngine.Events.UnityEvent onDown = new UnityEngine.Events.UnityEvent();
        public UnityEngine.Events.UnityEvent onUp = new UnityEngine.Events.UnityEvent();
    }
}
