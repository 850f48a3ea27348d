// The host's typed commands: what the player's mouse and keyboard would do, one command a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Each call to Execute parses one line, hands it to a helper that drives scene objects through
    /// Engine and Input, and writes any result or error message to output.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Receives the scene, show and error lines; Program passes Console.Out.
        /// </summary>
        readonly TextWriter output;
        public Commands(TextWriter output) { this.output = output; }

        /// <summary>Runs one command line; false when the host should end.</summary>
        public bool Execute(string line)
        {
            // Empty entries are dropped, so repeated spaces count as one. A name with a space
            // cannot be given as one word; only "type" rejoins the rest of the line. For example,
            // "type InputName Ann  Lee" sets the text "Ann Lee".
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank line does nothing and does not step a frame.
            if (words.Length == 0) return true;
            try
            {
                // Cases that return skip the Engine.Step below. load, drag and rightclick step on
                // their own, wait runs for its time, and scene, show and unknown words change
                // nothing. Cases that break get one frame so their handlers' effects show.
                switch (words[0])
                {
                    // quit ends the host without looking at Engine.QuitRequested.
                    case "quit": return false;
                    case "scene": output.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex} {SceneManager.GetActiveScene().name}"); return true;
                    // The index must be an integer, and a non-number ends in the FormatException
                    // branch below. The step lets the new scene's objects exist before the next
                    // command looks for them.
                    case "load": SceneManager.LoadScene(int.Parse(words[1])); Engine.Step(); return true;
                    // Seconds are parsed in the invariant culture, so "0.5" reads the same on any
                    // machine locale.
                    case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return true;
                    // The form is "call Type.Method arg1 arg2", with one word per argument.
                    case "call": Call(words[1], words.Skip(2).ToArray()); break;
                    case "click": Click(Find(words[1])); break;
                    // Only handlers on that object itself run, not those on its parents or
                    // children. Each call makes a new PointerEventData.
                    case "hover": Each<IPointerEnterHandler>(Find(words[1]), h => h.OnPointerEnter(new PointerEventData(EventSystem.current))); break;
                    case "unhover": Each<IPointerExitHandler>(Find(words[1]), h => h.OnPointerExit(new PointerEventData(EventSystem.current))); break;
                    case "drag": Drag(Find(words[1]), Number(words[2]), Number(words[3])); return true;
                    case "type": Type(Find(words[1]), string.Join(" ", words.Skip(2))); break;
                    // The key name is matched without regard to case, so "key escape" presses
                    // KeyCode.Escape.
                    case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
                    // A frame is stepped between press and release so the held right button can be
                    // seen. No step follows the release.
                    case "rightclick": Input.PressMouse(1); Engine.Step(); Input.ReleaseMouse(1); return true;
                    case "show": Show(); return true;
                    default: output.WriteLine("unknown command: " + words[0]); return true;
                }
                // Gives the game one frame to react to the command that just ran.
                Engine.Step();
            }
            catch (Exception e) when (e is HostException || e is FormatException || e is IndexOutOfRangeException)
            {
                // Only these three exception types become a printed line. An
                // IndexOutOfRangeException comes from a missing words[n], as in "click" with no
                // name.
                output.WriteLine(e is IndexOutOfRangeException ? "missing argument" : e.Message);
            }
            // Also ends the host when something the command set off asked the engine to quit.
            return !Engine.QuitRequested;
        }

        /// <summary>
        /// Parses in the invariant culture, so "12.5" parses the same everywhere.
        /// </summary>
        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>The active object of that name, or whose path from the root ends with it (e.g. PanelBuy/Accept).</summary>
        public static GameObject Find(string name)
        {
            // The first match in the search order wins, so a bare name like "ButtonOk", which
            // several windows hold, is ambiguous. The path form includes the slash:
            // "PanelBuy/AcceptBuy" matches ".../PanelBuy/AcceptBuy" but not
            // ".../PanelBuyArtifact/AcceptBuy".
            GameObject go = UnityEngine.Object.FindObjectsOfType<Transform>()
                .Select(t => t.gameObject).FirstOrDefault(g => g.name == name || PathOf(g.transform).EndsWith("/" + name));
            // Execute catches this exception and prints its message.
            return go ?? throw new HostException("no active object " + name);
        }

        /// <summary>
        /// Walks up to the root recursively and joins the names with "/", root first, e.g.
        /// "Cafe/Bar/BarTray01".
        /// </summary>
        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        /// <summary>
        /// Runs the action on every component of type T on the object. If there are none, nothing
        /// happens and no error is raised.
        /// </summary>
        static void Each<T>(GameObject go, Action<T> act)
        {
            foreach (T handler in go.GetComponents<T>()) act(handler);
        }

        /// <summary>
        /// The component is the first one found whose short type name equals the text before the
        /// dot and that is active and enabled. The method is the first public instance method with
        /// that name and the same argument count. A target without a dot fails on parts[1] and is
        /// reported as "missing argument".
        /// </summary>
        void Call(string target, string[] args)
        {
            string[] parts = target.Split('.');
            MonoBehaviour component = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
                .FirstOrDefault(c => c.GetType().Name == parts[0] && c.isActiveAndEnabled)
                ?? throw new HostException("no active " + parts[0]);
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length)
                ?? throw new HostException("no method " + target + " with " + args.Length + " arguments");
            // Each word is converted to its parameter's type in the invariant culture, e.g. "3" to
            // int 3 and "0.5" to float. Text that cannot be read raises a FormatException, which
            // Execute reports.
            object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            // Invoke wraps the game's own exception. The inner exception is logged instead, so
            // Execute still steps its frame.
            try { method.Invoke(component, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>
        /// Replays a left click in the same order as a mouse: move to the object's world position,
        /// press, pointer-down handlers, OnMouseDown, release, OnMouseUp, then click handlers. A UI
        /// Button reacts through its pointer-click handler. No frame passes between press and
        /// release; Execute steps one afterwards.
        /// </summary>
        static void Click(GameObject go)
        {
            // The same event data goes to the down and click handlers.
            var data = new PointerEventData(EventSystem.current);
            Input.SetMousePosition(go.transform.position);
            Input.PressMouse(0);
            Each<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Engine.SendMessage(go, "OnMouseDown");
            Input.ReleaseMouse(0);
            Engine.SendMessage(go, "OnMouseUp");
            Each<IPointerClickHandler>(go, h => h.OnPointerClick(data));
        }

        /// <summary>Types into an input field, or sets a slider to the typed value.</summary>
        static void Type(GameObject go, string text)
        {
            // A slider is checked first and takes the text as a number, e.g. "type VolumeMusic
            // 0.3". Setting the value fires its onValueChanged listeners when the value changes.
            Slider slider = go.GetComponent<Slider>();
            if (slider != null) slider.value = Number(text);
            else (go.GetComponent<InputField>() ?? throw new HostException("no input field on " + go.name)).text = text;
        }

        /// <summary>
        /// dx and dy are world units added to the start point, e.g. "drag Level1 30 -10" releases
        /// at start + (30, -10, 0). The frame after the press lets the game see the button held at
        /// the start. The frame after the release ends the drag, and Execute adds none.
        /// </summary>
        static void Drag(GameObject go, float dx, float dy)
        {
            Vector3 start = go.transform.position;
            Input.SetMousePosition(start);
            Input.PressMouse(0);
            Engine.SendMessage(go, "OnMouseDown");
            Engine.Step();
            Input.SetMousePosition(start + new Vector3(dx, dy, 0));
            Input.ReleaseMouse(0);
            Engine.SendMessage(go, "OnMouseUp");
            Engine.Step();
        }

        /// <summary>
        /// Prints the windows the search finds, then every enabled TextMeshPro or legacy Text that
        /// has non-empty text, one line each.
        /// </summary>
        void Show()
        {
            foreach (RENDATIA.RENDATIA_BaseWindow w in UnityEngine.Object.FindObjectsOfType<RENDATIA.RENDATIA_BaseWindow>())
                output.WriteLine("window " + w.name);
            foreach (Graphic g in UnityEngine.Object.FindObjectsOfType<Graphic>())
            {
                // TMP_Text is a Graphic, so both kinds of text turn up in the same search. Any
                // other Graphic gives null and is skipped.
                string text = g is TMP_Text t ? t.text : g is Text u ? u.text : null;
                if (!string.IsNullOrEmpty(text) && g.enabled) output.WriteLine("text " + g.name + ": " + text);
            }
        }
    }

    /// <summary>
    /// Marks errors that Execute prints as a line instead of letting them escape.
    /// </summary>
    public class HostException : Exception
    {
        public HostException(string message) : base(message) { }
    }
}
