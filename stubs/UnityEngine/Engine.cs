// Stand-in for Unity's player loop, Time, Debug, Application and Screen. host/ calls Engine.Step
// once a frame: Start, FixedUpdate, the physics step, Update, due Invokes, OnGUI, the destroy
// queue, then a pending scene switch. Messages are found by name through reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What host/ uses to drive the scripts: one frame, the scene builder, a reset.</summary>
    public static class Engine
    {
        /// <summary>Builds a scene's objects by name; host/ sets it.</summary>
        public static Action<string> sceneBuilder;
        /// <summary>Exceptions the scripts threw; Unity logs them and goes on with the frame.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        public static void Step() => World.Frame();

        /// <summary>Clears every object, timer, key and the clock, as a fresh start of the program.</summary>
        public static void Reset()
        {
            World.ClearScene();
            World.posted.Clear();
            World.pendingScene = null;
            Physics.Reset();
            Input.Reset();
            Screen.SetResolution(1280, 720, true);
            Time.time = 0;
            Time.frameCount = 0;
            Application.quitRequested = false;
            exceptions.Clear();
        }

        /// <summary>Runs an action at the start of the next Update phase, as a network callback.</summary>
        public static void Post(Action action) => World.posted.Add(action);

        /// <summary>Sends a message to every MonoBehaviour of the active objects.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in World.Behaviours(false)) World.Call(b, message, args);
        }

        /// <summary>Runs a method of a component by name, as RPCs and messages do; false when it has none.</summary>
        public static bool Call(Component target, string method, object[] args, Func<MethodInfo, bool> filter = null) =>
            World.Call(target, method, args, filter);
    }

    static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Action> posted = new List<Action>();
        internal static bool loadingAsset;
        internal static string pendingScene;
        internal static string sceneName = string.Empty;

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static IEnumerable<GameObject> Live() => objects.ToList().Where(g => !g.destroyed);

        internal static List<MonoBehaviour> Behaviours(bool enabledOnly) =>
            Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>()
                .Where(b => !b.destroyed && (!enabledOnly || b.enabled)).ToList();

        internal static void Invoke(MonoBehaviour target, string method, float time) => invokes.Add((target, method, Time.time + time));

        internal static void Awake(Component c)
        {
            if (c is Behaviour b && !b.awoken)
            {
                b.awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake", new object[0]);
            }
        }

        static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            MethodInfo best = null;
            for (Type t = type; t != null && best == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).ToList();
                best = candidates.FirstOrDefault(m => m.GetParameters().Length == argc)
                    ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            return methods[(type, name, argc)] = best;
        }

        internal static bool Call(Component target, string name, object[] args, Func<MethodInfo, bool> filter = null)
        {
            if (target == null) return false;
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null || (filter != null && !filter(m))) return false;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        internal static void Report(Exception e)
        {
            Engine.exceptions.Add(e);
            Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static void Starts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in Behaviours(true))
                {
                    if (b.started || b.destroyed || !b.enabled) continue;
                    b.started = any = true;
                    Call(b, "Start", new object[0]);
                }
            }
        }

        static void Phase(string message)
        {
            foreach (MonoBehaviour b in Behaviours(true))
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, message, new object[0]);
        }

        internal static void Frame()
        {
            Time.frameCount++;
            // The clock advances a fixed 0.02 s per Step, with exactly one FixedUpdate phase per
            // frame (after 50 Steps, time is 1.0), where Unity measures real frame time and may
            // run none or several FixedUpdates in one frame.
            Time.time = Time.frameCount * Time.deltaTime;
            Starts();
            Phase("FixedUpdate");
            Physics.Step();
            Starts();
            foreach (Action a in posted.ToList()) { posted.Remove(a); Run(a); }
            Phase("Update");
            RunDue();
            Event.current = new Event { keyCode = Input.FirstKeyDown() };
            Phase("OnGUI");
            ProcessDestroys();
            if (pendingScene != null) SwitchScene();
            Input.EndFrame();
        }

        static void Run(Action a)
        {
            try { a(); } catch (Exception e) { Report(e); }
        }

        static void RunDue()
        {
            foreach (var i in invokes.Where(i => i.due <= Time.time + 1e-4f).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(i);
                if (!i.target.destroyed && !i.target.gameObject.destroyed) Call(i.target, i.method, new object[0]);
            }
        }

        internal static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var queue = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in queue)
                {
                    if (o.destroyed) continue;
                    if (o is GameObject go) DestroyTree(go);
                    else if (o is Transform t) DestroyTree(t.gameObject);
                    else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
                    else o.destroyed = true;
                }
            }
        }

        static void DestroyTree(GameObject go)
        {
            go.transform.parent?.children.Remove(go.transform);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToList()) MarkDestroyed(child.gameObject);
        }

        /// <summary>Every object goes, with its pending Invokes and Destroys.</summary>
        internal static void ClearScene()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear();
            invokes.Clear();
            destroyQueue.Clear();
        }

        static void SwitchScene()
        {
            string name = pendingScene;
            pendingScene = null;
            ClearScene();
            sceneName = name;
            Engine.sceneBuilder?.Invoke(name);
            // The level index passed is always 0 here, where Unity passes the loaded scene's build
            // index.
            Engine.Broadcast("OnLevelWasLoaded", 0);
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Errors go to the console just as Log messages do, with no error level and no stack
        /// trace, unlike Unity's console.
        /// </summary>
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Folders host/ sets; tests use a temp folder.</summary>
        public static string persistentDataPath = ".";
        public static string dataPath = ".";
        /// <summary>Set by Quit; host/ ends its loop.</summary>
        public static bool quitRequested;
        /// <summary>
        /// Unity closes the player on Quit; here only the flag is set, and the current frame and
        /// the scripts run on until host/ checks it.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Screen
    {
        static readonly Resolution[] list =
        {
            new Resolution { width = 1024, height = 768 },
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions => (Resolution[])list.Clone();
        /// <summary>As Unity's: while windowed, the desktop's size (the largest listed), not the window's.</summary>
        public static Resolution currentResolution => fullScreen ? new Resolution { width = width, height = height } : list[list.Length - 1];
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
