// Stand-in for the Unity engine: the host's frame loop, coroutines, instantiation and destruction.
// The host (the example or a test) builds a level, then calls Engine.Frame() once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static int pendingLevel = -1;
        internal static double now;
        static long tick, frame;

        /// <summary>The objects in the scene, for the host to look over.</summary>
        public static IEnumerable<GameObject> Objects { get { return scene; } }
        /// <summary>Set by Application.Quit; the host ends its loop.</summary>
        public static bool quit;
        /// <summary>Exceptions thrown by scripts, logged and passed over as Unity does.</summary>
        public static readonly List<string> errors = new List<string>();

        /// <summary>Registers a level builder; levels are numbered in the order they are registered.</summary>
        public static void Level(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Keeps a GameObject and its children out of the scene, as a prefab to instantiate.</summary>
        public static GameObject Prefab(GameObject root)
        {
            scene.Remove(root);
            foreach (Transform child in root.transform) Prefab(child.gameObject);
            return root;
        }

        /// <summary>Destroys every scene object at once and builds the registered level.</summary>
        public static void Load(int index)
        {
            foreach (var g in scene.ToArray()) Kill(g);
            coroutines.Clear();
            doomed.Clear();
            Physics.Clear();
            pendingLevel = -1;
            levels[index].Value();
        }

        internal static void LoadAdditive(string name) { levels.Find(l => l.Key == name).Value(); }

        /// <summary>Plays one frame of that many fixed steps: a slow frame runs several, a fast one none.</summary>
        public static void Frame(int steps = 1)
        {
            now += Time.deltaTime * steps;
            frame++;
            Pass("Start");
            for (int i = 0; i < steps && Time.timeScale > 0; i++)
            {
                Pass("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Resume(true);
            }
            // The stub has no LateUpdate pass, so a script's LateUpdate is never called, unlike
            // Unity, which calls it after every Update.
            Pass("Update");
            Resume(false);
            // OnGUI runs once a frame with a Repaint event only, unlike Unity, which also sends
            // Layout and input events and may call OnGUI several times a frame.
            Event.current = new Event { type = EventType.Repaint };
            Pass("OnGUI");
            foreach (var o in doomed.ToArray())
            {
                if (o is GameObject) Kill((GameObject)o);
                else if (o is Component) { o.destroyed = true; ((Component)o).gameObject.components.Remove((Component)o); }
            }
            doomed.Clear();
            coroutines.RemoveAll(c => c.done || !c.owner);
            if (pendingLevel >= 0) Load(pendingLevel);
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform child in g.transform) Kill(child.gameObject);
            g.transform.parent = null;
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            scene.Remove(g);
        }

        /// <summary>Calls a message on every enabled script, starting each one first if it has not started.</summary>
        static void Pass(string message)
        {
            tick++;
            foreach (var g in scene.ToArray())
                foreach (var c in g.components.ToArray())
                {
                    var b = c as MonoBehaviour;
                    if (b == null || !b.enabled || g.destroyed) continue;
                    // Awake and OnEnable are never called in this stub, and Start is the only
                    // set-up call, unlike Unity, which calls Awake and OnEnable before Start.
                    if (!b.started) { b.started = true; Call(b, "Start"); }
                    if (message != "Start") Call(b, message);
                }
        }

        /// <summary>Calls a method by name, private too; one that returns IEnumerator runs as a coroutine.</summary>
        internal static Coroutine Call(MonoBehaviour b, string name, params object[] args)
        {
            var m = Method(b.GetType(), name, args.Length);
            if (m == null) return null;
            object result;
            try { result = m.Invoke(b, args); }
            catch (TargetInvocationException e) { Log(b, name, e.InnerException); return null; }
            return result is IEnumerator ? Run(b, (IEnumerator)result) : null;
        }

        static MethodInfo Method(Type type, string name, int count)
        {
            string key = type.FullName + "." + name + count;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    mi => mi.Name == name && mi.GetParameters().Length == count);
            return methods[key] = found;
        }

        static void Log(MonoBehaviour b, string name, Exception e)
        {
            string line = b.GetType().Name + "." + name + ": " + e.GetType().Name + ": " + e.Message;
            // Each distinct error line is kept and printed only the first time, unlike Unity,
            // which logs every exception as it is thrown.
            if (!errors.Contains(line)) { errors.Add(line); Console.Error.WriteLine(line); }
        }

        /// <summary>Runs a coroutine at once up to its first yield.</summary>
        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.tick = tick;
            c.frame = frame;
            try { c.done = !c.routine.MoveNext(); }
            catch (Exception e) { c.done = true; Log(c.owner, "coroutine", e); }
            if (c.done) return;
            c.wait = c.routine.Current;
            var w = c.wait as WaitForSeconds;
            if (w != null) c.until = now + w.seconds - 1e-6;
        }

        /// <summary>Resumes the coroutines whose wait is over: after the physics step those waiting on
        /// WaitForFixedUpdate since before it, after Update the others that last ran in an earlier frame.</summary>
        static void Resume(bool fixedStep)
        {
            tick++;
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || !c.owner || (c.wait is WaitForFixedUpdate) != fixedStep || (fixedStep ? c.tick == tick : c.frame == frame)) continue;
                if (c.wait is WaitForSeconds && now < c.until) continue;
                if (c.wait is Coroutine && !((Coroutine)c.wait).done) continue;
                Step(c);
            }
        }

        /// <summary>Copies a GameObject's hierarchy (or a component's) with every component and field.</summary>
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = Copy(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) Fields((Component)pair.Key, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.parent = parent;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
                if (!(c is Transform)) map[c] = g.AddComponent(c.GetType());
            foreach (Transform child in source.transform) Copy(child.gameObject, g.transform, map);
            return g;
        }

        static void Fields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every instance field is copied, including private and non-serialized ones, unlike
            // Unity, which copies only serialized fields when instantiating.
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object && map.TryGetValue((Object)value, out mapped)) return mapped;
            var array = value as Object[];
            if (array == null) return value;
            var copy = (Object[])array.Clone();
            for (int i = 0; i < copy.Length; i++) copy[i] = (Object)Remap(copy[i], map);
            return copy;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// This is a constant that scripts can't change, unlike Unity's settable
        /// Time.fixedDeltaTime.
        /// </summary>
        internal const float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Every frame counts as one fixed step, scaled by timeScale, unlike Unity, where deltaTime
        /// is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>Set by the host for each frame.</summary>
        public static Touch[] touches = new Touch[0];
        /// <summary>The key the host holds down for this frame, or null.</summary>
        public static string keyDown;
        public static int touchCount { get { return touches.Length; } }
        /// <summary>
        /// Only the one key the host set matches, so at most one key is down in a frame.
        /// </summary>
        public static bool GetKeyDown(string name) { return name == keyDown; }
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
    }

    public enum EventType { Repaint }

    public sealed class Event
    {
        public static Event current;
        public EventType type;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Draws nothing in this stub; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static void LoadLevel(int index) { Engine.pendingLevel = index; }
        /// <summary>
        /// Builds the level at once and returns nothing, unlike Unity, which loads it in the
        /// background and returns an AsyncOperation.
        /// </summary>
        public static void LoadLevelAdditiveAsync(string levelName) { Engine.LoadAdditive(levelName); }
        public static void Quit() { Engine.quit = true; }
    }

    public static class Resources
    {
        /// <summary>
        /// Frees nothing and returns nothing here, unlike Unity, which unloads unreferenced assets
        /// and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Saved values, in memory and, once the host opens a file, written through to it.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        public static void Open(string file)
        {
            path = file;
            values.Clear();
            if (!System.IO.File.Exists(file)) return;
            foreach (var line in System.IO.File.ReadAllLines(file))
            {
                var part = line.Split('\t');
                if (part[1] == "int") values[part[0]] = int.Parse(part[2]); else values[part[0]] = part[2];
            }
        }

        static void Save()
        {
            if (path == null) return;
            var lines = new List<string>();
            foreach (var v in values) lines.Add(v.Key + "\t" + (v.Value is int ? "int" : "string") + "\t" + v.Value);
            System.IO.File.WriteAllLines(path, lines);
        }

        public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
        /// <summary>
        /// Each set rewrites the whole file at once, while Unity writes saved values to disk only
        /// on PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value; Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }
}
