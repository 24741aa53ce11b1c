// Stand-in for the Unity engine: the frame loop that the host drives, messages, coroutines,
// instantiation, destruction, scenes, time and input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Object> destroyNow = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> destroyLater = new List<KeyValuePair<float, Object>>();
        static readonly List<Action> sceneOps = new List<Action>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static List<GameObject> building;
        static string buildingScene;
        internal static string activeScene;
        internal static int frame;

        internal static string CreationScene { get { return buildingScene ?? activeScene; } }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building != null) building.Add(go);
        }

        internal static void MakeTemplate(GameObject go)
        {
            go.template = true;
            objects.Remove(go);
            foreach (var child in go.transform.children) MakeTemplate(child.gameObject);
        }

        static bool Awakeable(GameObject go) { return !go.template && building == null && go.activeInHierarchy; }

        internal static void Added(Component c)
        {
            if (Awakeable(c.gameObject)) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake");
            if (c is Behaviour b && b.enabledValue && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        /// <summary>Whether g is active as far up as go, go itself left out.</summary>
        static bool ActiveBelow(GameObject g, GameObject go)
        {
            for (var t = g.transform; t != go.transform; t = t.parent) if (!t.gameObject.activeSelfValue) return false;
            return true;
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (go.template || building != null) return;
            foreach (var g in Subtree(go))
            {
                if (!ActiveBelow(g, go)) continue;
                foreach (var c in g.components.ToList())
                {
                    if (nowActive)
                    {
                        if (!c.awoken) Wake(c);
                        else if (c is Behaviour b && b.enabledValue) Call(c, "OnEnable");
                    }
                    else
                    {
                        if (c is Behaviour b && b.enabledValue && c.awoken) Call(c, "OnDisable");
                        foreach (var co in coroutines) if (co.owner == (object)c) co.done = true;
                    }
                }
            }
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = found;
        }

        internal static object Invoke(Component c, string name, object arg)
        {
            var m = Find(c.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static bool Call(Component c, string name, object arg = null)
        {
            if (Find(c.GetType(), name) == null) return false;
            var result = Invoke(c, name, arg);
            if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, null);
            return true;
        }

        internal static bool Send(GameObject go, string name, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (var c in go.components.ToList())
                if (!c.destroyed) received |= Call(c, name, arg);
            return received;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name, lastFrame = frame };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
        static void LogException(Exception e)
        {
            var at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + at);
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more) { co.done = true; return; }
            // Only WaitForSeconds delays the routine here; any other yielded value, including a
            // nested coroutine or IEnumerator, resumes it on the next frame. Unity instead waits
            // for a yielded Coroutine to finish.
            co.resumeTime = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        // ---- instantiation ----
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localPosition = position ?? source.transform.localPosition;
            copy.transform.localRotation = rotation ?? source.transform.localRotation;
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (building == null && copy.activeInHierarchy)
                foreach (var g in Subtree(copy).ToList())
                    if (g.activeInHierarchy) foreach (var c in g.components.ToList()) Wake(c);
            return (Object)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectValue = copy;
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in source.transform.children)
            {
                var cc = Clone(child.gameObject, map);
                cc.transform.localPosition = child.localPosition;
                cc.transform.localRotation = child.localRotation;
                cc.transform.localScale = child.localScale;
                cc.transform.parentValue = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool builtIn = from.GetType().Assembly == typeof(Engine).Assembly;
            if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(builtIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && !(value is Object))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        // ---- destruction ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0) destroyLater.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else destroyNow.Add(obj);
        }

        static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyImmediate(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToList()) DestroyComponent(c, active);
                go.destroyed = true;
                go.transform.parentValue?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (active && c.awoken && c is Behaviour b && b.enabledValue) Call(c, "OnDisable");
            if (c.awoken) Call(c, "OnDestroy");
            foreach (var co in coroutines) if (co.owner == (object)c) co.done = true;
            c.destroyed = true;
            started.Remove(c);
        }

        // ---- scenes ----
        internal static void LoadScene(string name, bool additive)
        {
            sceneOps.Add(() =>
            {
                if (!additive)
                {
                    foreach (var go in objects.Where(g => g.transform.parent == null && g.sceneName != DontDestroyScene).ToList())
                        DestroyImmediate(go);
                    activeScene = name;
                }
                Build(name);
            });
        }

        internal static void UnloadScene(string name)
        {
            sceneOps.Add(() =>
            {
                foreach (var go in objects.Where(g => g.transform.parent == null && g.sceneName == name).ToList())
                    DestroyImmediate(go);
            });
        }

        internal static void Build(string name)
        {
            Action builder;
            if (!builders.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded.");
                return;
            }
            var built = building = new List<GameObject>();
            buildingScene = name;
            try { builder(); }
            finally { building = null; buildingScene = null; }
            foreach (var go in built)
                if (!go.template && !go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToList()) Wake(c);
        }

        // ---- the frame ----
        static List<Behaviour> Behaviours()
        {
            return Live().SelectMany(g => g.components.OfType<Behaviour>())
                .Where(b => !b.destroyed && b.enabledValue && b.awoken).ToList();
        }

        /// <summary>Runs the pending Starts, then the message on every started behaviour.</summary>
        static void EachEnabled(string message)
        {
            foreach (var b in Behaviours())
                if (!b.destroyed && b.enabledValue && b.gameObject.activeInHierarchy && started.Add(b)) Call(b, "Start");
            foreach (var b in Behaviours())
                if (!b.destroyed && b.enabledValue && b.gameObject.activeInHierarchy && started.Contains(b)) Call(b, message);
        }

        internal static void Step()
        {
            frame++;
            // Counted from the frame number, so that no rounding piles up over a long run.
            Time.time = (float)((frame - 1) / 60.0);
            Input.BeginFrame();
            // FixedUpdate runs exactly once per frame here. Unity runs it zero or more times per
            // frame to keep pace with its fixed timestep.
            EachEnabled("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            EachEnabled("Update");
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.lastFrame == frame) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.resumeTime > Time.time) continue;
                co.lastFrame = frame;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
            GUILayout.BeginFrame();
            // OnGUI is called once per frame here. Unity calls it at least twice per frame, for
            // the layout and repaint events, and again for each input event.
            foreach (var b in Behaviours()) if (started.Contains(b)) Call(b, "OnGUI");
            GUILayout.EndFrame();
            var due = destroyLater.Where(p => p.Key <= Time.time).ToList();
            destroyLater.RemoveAll(p => p.Key <= Time.time);
            var now = destroyNow.ToList();
            destroyNow.Clear();
            foreach (var o in now.Concat(due.Select(p => p.Value))) DestroyImmediate(o);
            var ops = sceneOps.ToList();
            sceneOps.Clear();
            foreach (var op in ops) op();
            Input.EndFrame();
        }

        internal static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            destroyNow.Clear();
            destroyLater.Clear();
            sceneOps.Clear();
            started.Clear();
            Physics2D.Reset();
            Input.Reset();
            activeScene = null;
            frame = 0;
            Time.time = 0;
            GUIUtility.systemCopyBuffer = null;
        }
    }

    /// <summary>The host program's side of the engine: it registers scenes, drives frames and types keys.</summary>
    public static class Host
    {
        public static void RegisterScene(string name, Action builder) { Engine.builders[name] = builder; }
        /// <summary>Ends everything and builds the named scene at once.</summary>
        public static void Start(string scene)
        {
            Engine.Reset();
            Engine.activeScene = scene;
            Engine.Build(scene);
        }
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Step(); }
        public static void KeyDown(KeyCode key) { Input.Press(key); }
        public static void KeyUp(KeyCode key) { Input.Release(key); }
        public static void Click(string label) { GUILayout.clicked = label; }
        public static void Slide(float value) { GUILayout.slider = value; }
        public static void Seed(int seed) { Random.Seed(seed); }
        public static string PlayerPrefsFile { set { PlayerPrefs.path = value; PlayerPrefs.Reset(); } }
        /// <summary>A template object, out of the frame loop, for Instantiate to copy.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            Engine.MakeTemplate(go);
            return go;
        }
        public static IEnumerable<GameObject> Objects { get { return Engine.Live(); } }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at one sixtieth of a second in this stub. Unity measures the real interval since
        /// the last frame, and inside FixedUpdate it returns the fixed timestep (0.02 by default).
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
    }

    /// <summary>
    /// The members and their numeric values differ from Unity's KeyCode, which has many more keys
    /// and gives letters their lowercase character codes as values. Casting between ints and keys
    /// therefore does not match Unity.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift, RightControl, LeftControl,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();

        internal static void Press(KeyCode key) { pressed.Add(key); }
        internal static void Release(KeyCode key) { released.Add(key); }
        /// <summary>Keys typed before a frame take effect in it.</summary>
        internal static void BeginFrame()
        {
            foreach (var k in released) if (held.Remove(k)) up.Add(k);
            foreach (var k in pressed) if (held.Add(k)) down.Add(k);
            pressed.Clear();
            released.Clear();
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); pressed.Clear(); released.Clear(); }

        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        /// <summary>
        /// Returns the raw value with no smoothing. Unity's GetAxis eases toward the target using
        /// the axis's sensitivity and gravity settings.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        public static float GetAxisRaw(string axisName)
        {
            // Only the arrow keys drive these axes here, while Unity's default input settings also
            // map A and D, W and S, and joysticks. An axis name other than Horizontal or Vertical
            // gives 0 here, whereas Unity throws an ArgumentException for an axis that is not set
            // up.
            if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
            if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
            return 0;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName, mode == LoadSceneMode.Additive); }
        public static bool UnloadScene(string sceneName)
        {
            Engine.UnloadScene(sceneName);
            // Always returns true, and the unload waits until the end of the frame. Unity returns
            // false when the scene cannot be unloaded.
            return true;
        }
    }
}
