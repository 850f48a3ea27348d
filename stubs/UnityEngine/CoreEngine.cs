// Stand-in for the Unity player loop: lifecycle messages, frames, coroutines, destruction, Instantiate's copy,
// scene loading. `Engine` is the host's handle on it (not Unity API); the rest of this file is the API the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives a fixed-step frame loop for the game: Step moves Time on by one 1/30-second frame,
    /// sends Start, Update and LateUpdate by reflection to live behaviours, and runs coroutines. It
    /// then applies deferred destruction and any pending scene load. Components are awakened as
    /// they are added, or all together when a Build, a clone or a scene build returns. Instantiate
    /// copies the object tree by reflection, copying public or SerializeField fields and pointing
    /// references inside the tree at their copies.
    /// </summary>
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        /// <summary>
        /// Fixed to the frame time and read-only here; Unity's fixedDeltaTime defaults to 0.02
        /// seconds and can be set.
        /// </summary>
        public static float fixedDeltaTime => Engine.FrameTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Engine
    {
        /// <summary>Game time of one frame, in seconds.</summary>
        public const float FrameTime = 1f / 30f;
        /// <summary>Builds the objects of scene N (the host's scene table).</summary>
        public static Action<int> SceneBuilder;
        public static string[] SceneNames = new string[0];
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int buildingAsset;
        static int deferAwake;
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool inFrame;
        static int pendingScene = -1;
        internal static int activeScene = -1;

        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }

        /// <summary>Builds an asset: objects made inside get no lifecycle and stay out of the scene.</summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            buildingAsset++;
            try { return build(); } finally { buildingAsset--; }
        }

        internal static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject go)) return go;
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            return prefabs[path] = Asset(build);
        }

        /// <summary>Everything made inside is awakened together when it returns, as a scene's objects are.</summary>
        public static void Build(Action build)
        {
            deferAwake++;
            try { build(); }
            finally { if (--deferAwake == 0) FlushAwake(); }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) Remove(go, true);
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); pendingAwake.Clear();
            prefabs.Clear(); prefabBuilders.Clear();
            pendingScene = -1; activeScene = -1; inFrame = false; QuitRequested = false; deferAwake = 0;
            Time.timeScale = 1f; Time.time = 0; Time.frameCount = 0;
            Input.Clear();
        }

        // ---------- messages ----------
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
            return methods[(type, name)] = m;
        }

        internal static object Message(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour)) return null;
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Calls the named method on every MonoBehaviour of the object (Unity's SendMessage).</summary>
        public static void SendMessage(GameObject go, string name, object arg = null)
        {
            // A behaviour without the method is skipped silently; Unity's SendMessage by default
            // logs an error when nothing receives the message.
            foreach (Component c in go.components.ToList())
                if (!c.destroyed) Message(c, name, arg);
        }

        // ---------- lifecycle ----------
        internal static void Added(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (deferAwake > 0) pendingAwake.Add(c);
            else if (c.gameObject.activeInHierarchy) Awaken(c);
        }

        static void FlushAwake()
        {
            List<Component> list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (Component c in list)
                if (!c.destroyed && c.gameObject.activeInHierarchy) Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            c.EngineAwake();
            Message(c, "Awake");
            if (!c.destroyed && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Message(c, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            foreach (Component c in go.components.ToList())
            {
                if (c.destroyed) continue;
                if (nowActive)
                {
                    if (!c.awoken) { if (deferAwake > 0) { if (!pendingAwake.Contains(c)) pendingAwake.Add(c); } else Awaken(c); }
                    else if (c is Behaviour b && b.enabled) Message(c, "OnEnable");
                }
                else if (c.awoken)
                {
                    if (c is Behaviour b && b.enabled) Message(c, "OnDisable");
                    if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void Destroy(Object o)
        {
            if (o == null) return;
            // Outside a frame, as from host code between steps, the object goes at once; Unity's
            // Destroy always waits until the end of the current frame.
            if (!inFrame) DestroyNow(o);
            else toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject go) { go.transform.parent?.children.Remove(go.transform); Remove(go, true); }
            else if (o is Component c && !(c is Transform)) { RemoveComponent(c, true); c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }

        static void Remove(GameObject go, bool messages)
        {
            if (go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject, messages);
            foreach (Component c in go.components.ToList())
            {
                if (messages && c.awoken && active && c is Behaviour b && b.enabled) Message(c, "OnDisable");
                RemoveComponent(c, messages);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void RemoveComponent(Component c, bool messages)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
            if (messages && c.awoken) Message(c, "OnDestroy");
            c.destroyed = true;
        }

        // ---------- Instantiate ----------
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject original is copied here; Unity also takes a component, copies its
            // whole object and returns the matching component of the copy.
            GameObject source = original as GameObject;
            var map = new Dictionary<object, object>();
            GameObject result = null;
            Build(() =>
            {
                result = CopyTree(source, map);
                result.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
                if (parent != null) result.transform.SetParent(parent, false);
            });
            return (T)(Object)result;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = go;
            map[source.transform] = go.transform;
            Transform s = source.transform, d = go.transform;
            d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
            if (s is RectTransform sr && d is RectTransform dr)
            { dr.sizeDelta = sr.sizeDelta; dr.anchorMin = sr.anchorMin; dr.anchorMax = sr.anchorMax; dr.pivot = sr.pivot; }
            go.SetActive(source.activeSelf);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.attach(go);
                go.components.Add(n);
                if (c is Behaviour b) ((Behaviour)n).enabledSilently(b.enabled);
                map[c] = n;
                Added(n);
            }
            foreach (Transform child in s.children)
                if (!child.destroyed) CopyTree(child.gameObject, map).transform.SetParent(d, false);
            return go;
        }

        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == engineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !engineType || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // Fields of types from UnityEngine.Events keep what the constructor made, so
                    // their listeners are not copied, whereas Unity serializes UnityEvent fields
                    // and copies them.
                    if (IsEvent(f.FieldType) || IsUnserializedCollection(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        // Dictionaries and sets are not serialized: a copy keeps the fresh one its constructor made.
        static bool IsUnserializedCollection(Type t) =>
            t.IsGenericType && t.Namespace == "System.Collections.Generic" && t.GetGenericTypeDefinition() != typeof(List<>);

        static bool IsEvent(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.Namespace == "UnityEngine.Events") return true;
            return false;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object n) ? n : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true && !(v is Delegate))
            {
                object copy = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) f.SetValue(copy, CopyValue(f.GetValue(v), map));
                return copy;
            }
            return v;
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (routine == null) { c.done = true; return c; }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void Advance(Coroutine c)
        {
            c.waitFor = null; c.endOfFrame = false; c.resumeTime = 0; c.resumeFrame = Time.frameCount + 1;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); moved = false; c.stack.Clear(); }
                if (c.done) return;
                if (!moved)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is Coroutine other) { if (other.done) continue; c.waitFor = other; return; }
                if (y is WaitForSeconds w) { c.resumeTime = Time.time + w.seconds; return; }
                if (y is WaitForEndOfFrame) { c.endOfFrame = true; c.resumeFrame = Time.frameCount; return; }
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.endOfFrame != endOfFrame) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
                if (c.waitFor != null ? !c.waitFor.done : (Time.frameCount < c.resumeFrame || Time.time < c.resumeTime)) continue;
                Advance(c);
            }
        }

        // ---------- frames ----------
        static IEnumerable<Component> Live() =>
            objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.ToList())
                .Where(c => !c.destroyed && c.awoken && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy);

        /// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, the stand-in components, end of frame.</summary>
        public static void Step()
        {
            // No FixedUpdate message is sent in this loop, unlike Unity, which calls it at fixed
            // time steps.
            inFrame = true;
            Time.frameCount++;
            Time.time += Time.deltaTime;
            foreach (Component c in Live().Where(c => !c.started).ToList())
            {
                if (c.destroyed || c.started) continue;
                c.started = true;
                if (Message(c, "Start") is IEnumerator e) StartCoroutine((MonoBehaviour)c, e);
            }
            foreach (Component c in Live().Where(c => c.started).ToList()) if (!c.destroyed) Message(c, "Update");
            RunCoroutines(false);
            foreach (Component c in Live().Where(c => c.started).ToList()) if (!c.destroyed) Message(c, "LateUpdate");
            foreach (Component c in Live().ToList())
            {
                if (c.destroyed) continue;
                try { c.EngineFrame(); } catch (Exception e) { LogException(e); }
            }
            RunCoroutines(true);
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Input.Clear();
            inFrame = false;
            if (pendingScene >= 0) LoadNow();
        }

        /// <summary>Runs the frames of the given seconds of game time (unscaled frame count).</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i < n && !QuitRequested; i++) Step();
        }

        public static void SendApplicationFocus(bool focus)
        {
            foreach (Component c in Live().ToList()) Message(c, "OnApplicationFocus", focus);
        }

        internal static void LoadScene(int index)
        {
            pendingScene = index;
            // Outside a frame the scene changes at once; Unity's LoadScene finishes the load in
            // the next frame.
            if (!inFrame) LoadNow();
        }

        static void LoadNow()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) Remove(go, true);
            activeScene = index;
            Build(() => SceneBuilder?.Invoke(index));
        }

        internal static void Quit() => QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Engine.LogException(e);
    }
}
