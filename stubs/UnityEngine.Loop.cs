// Stand-in for the Unity engine's player loop (plain, not rebuilt): Awake, Start, FixedUpdate, Update,
// coroutines, LateUpdate, end-of-frame Destroy and scene loads, messages found by name and exceptions
// logged as Unity logs them. EngineHost is the side that the host program (example/) drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float Step = 0.02f;
        /// <summary>The account the sign-in service signs in; null refuses.</summary>
        public static string account;
        /// <summary>Builds the named scene's objects, as the scene file would hold them.</summary>
        public static Action<string> sceneBuilder;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Queue<Action> mainThread = new Queue<Action>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string pendingScene;
        internal static int loading;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => o.InScene).ToList();
        /// <summary>Keeps the object as a prefab: an asset outside the scene, never woken or updated.</summary>
        public static void MakePrefab(GameObject root) => root.isPrefab = true;
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void Post(Action action)
        {
            lock (mainThread) mainThread.Enqueue(action);
        }

        public static void Frame()
        {
            Time.frameCount++;
            while (mainThread.Count > 0) Guard(mainThread.Dequeue());
            List<MonoBehaviour> live = objects.Where(o => o.Live)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (MonoBehaviour b in live)
                if (!b.started && Alive(b)) { b.started = true; Send(b, "Start"); }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times a frame depending on elapsed time.
            Run(live, "FixedUpdate");
            Physics2D.Step();
            Run(live, "Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                // A disabled owner also ends the coroutine here, while Unity keeps a coroutine
                // running after its MonoBehaviour is disabled and stops it only on deactivation or
                // destruction.
                if (c.done || !Alive(c.owner)) { coroutines.Remove(c); continue; }
                if (c.steppedFrame < Time.frameCount && Time.time >= c.resumeAt) c.Step();
            }
            Run(live, "LateUpdate");
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            keysDown.Clear();
            if (pendingScene != null) LoadScene();
        }

        static void LoadScene()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.kept && !o.isPrefab).ToList()) DestroyNow(root);
            loading++;
            sceneBuilder(scene);
            loading--;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList()) Wake(root);
        }

        static bool Alive(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.Live;

        static void Run(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour b in live)
                if (b.started && Alive(b)) Send(b, message);
        }

        internal static void Wake(GameObject go)
        {
            if (loading > 0 || !go.Live) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Wake(child.gameObject);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyNow(c);
                go.destroyed = true;
                go.transform.parentTransform?.children.Remove(go.transform);
                objects.Remove(go);
                return;
            }
            if (o is Behaviour b && b.awoken) Send(b, "OnDestroy");
            o.destroyed = true;
            if (o is Component component && !(o is Transform)) component.gameObject.components.Remove(component);
        }

        /// <summary>Calls a message method by name, private ones too; an exception is logged.</summary>
        internal static void Send(Behaviour target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[(type, message)] = method;
            }
            if (method != null) Guard(() => method.Invoke(target, args));
        }

        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Game time is the frame count times 0.02 s, so 50 frames make one second however long
        /// they take, whereas Unity measures elapsed time and its deltaTime varies.
        /// </summary>
        public static float time => frameCount * EngineHost.Step;
        public static float deltaTime => EngineHost.Step;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);

        public static void LogException(Exception e) =>
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " at " + e.StackTrace?.Split('\n')[0].Trim());
    }

    public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32, M = 109 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineHost.keysDown.Contains(key);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.pendingScene = sceneName;
    }
}
