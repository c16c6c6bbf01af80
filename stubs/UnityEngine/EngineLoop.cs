// Stand-in for the Unity engine's player loop: life-cycle messages sent by name, coroutines, deferred
// destroys, the clock, and the host's pause, resume, focus and quit. The example program (example/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading = true;
        internal static int frame;
        internal static double time;
        static readonly DateTime launch = DateTime.Now;
        static TimeSpan paused;

        /// <summary>Launch time plus game time plus time spent paused.</summary>
        public static DateTime Now => launch + TimeSpan.FromSeconds(time) + paused;
        public const float FrameTime = 1f / 60f;

        /// <summary>Starts loading a scene: scripts added from now on wait for StartScene to wake.</summary>
        public static void LoadScene() => loading = true;

        /// <summary>Ends scene loading: every active script gets Awake and OnEnable; Start waits for the first frame.</summary>
        public static void StartScene()
        {
            loading = false;
            foreach (var c in components.ToList()) if (c.gameObject.transform.parent == null) Activate(c.gameObject);
        }

        /// <summary>Marks a hierarchy as an asset (a prefab): out of the scene, never run, only cloned.</summary>
        public static GameObject ToAsset(GameObject go)
        {
            foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.asset = true;
            return go;
        }

        internal static void Awaken(Component c)
        {
            if (loading || !(c is MonoBehaviour m) || m.live || !c.gameObject.activeInHierarchy) return;
            m.live = true;
            if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
            if (m.enabled && m.gameObject.activeInHierarchy) Send(m, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) Awaken(c);
            foreach (var child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var m in go.GetComponentsInChildren<MonoBehaviour>(true)) if (m.live && !m.gameObject.activeInHierarchy) { m.live = false; m.activations++; }
        }

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var method)) return method;
            for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return messages[(type, name)] = method;
        }

        /// <summary>Sends a message by name; an exception is logged and the game goes on, as in the engine.</summary>
        public static void Send(MonoBehaviour target, string name, params object[] args)
        {
            var method = Message(target.GetType(), name);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static IEnumerable<MonoBehaviour> Live => components.OfType<MonoBehaviour>().Where(m => !m.destroyed && m.live).ToList();

        /// <summary>Sends a host message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit) to every active script.</summary>
        public static void SendToAll(string name, params object[] args)
        {
            foreach (var m in Live) if (m.gameObject.activeInHierarchy) Send(m, name, args);
        }

        /// <summary>One frame: pending Starts, Update, coroutines, graphics, then the frame's destroys.</summary>
        public static void Frame()
        {
            frame++;
            time += FrameTime;
            var live = Live;
            foreach (var m in live)
                if (!m.started && m.isActiveAndEnabled && !m.destroyed) { m.started = true; Send(m, "Start"); }
            foreach (var m in live)
                if (m.started && m.isActiveAndEnabled && !m.destroyed) Send(m, "Update");
            foreach (var co in coroutines.ToList())
                if (co.resumeFrame <= frame && co.resumeTime <= time + 1e-6) Step(co);
            UI.Graphic.RebuildDirty();
            Input.keys.Clear();
            DestroyQueued();
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n && !Application.quitRequested; i++) Frame();
        }

        /// <summary>The app goes to the background, the seconds pass on the clock but not in game time, and it comes back.</summary>
        public static void Pause(float seconds)
        {
            SendToAll("OnApplicationFocus", false);
            SendToAll("OnApplicationPause", true);
            paused += TimeSpan.FromSeconds(seconds);
            SendToAll("OnApplicationPause", false);
            SendToAll("OnApplicationFocus", true);
        }

        /// <summary>The app ends as on a phone: it goes to the background, then quits.</summary>
        public static void Quit()
        {
            SendToAll("OnApplicationFocus", false);
            SendToAll("OnApplicationPause", true);
            SendToAll("OnApplicationQuit");
        }

        internal static void Step(Coroutine co)
        {
            coroutines.Remove(co);
            var owner = co.owner;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy || owner.activations != co.activation) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); return; }
            if (!more) return;
            co.resumeFrame = frame + 1;
            co.resumeTime = co.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
            coroutines.Add(co);
        }

        static void DestroyQueued()
        {
            foreach (var o in destroyQueue.ToList())
            {
                if (o is GameObject go)
                {
                    go.transform.SetParent(null, false);
                    foreach (var t in go.GetComponentsInChildren<Transform>(true)) Kill(t.gameObject);
                }
                else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); components.Remove(c); }
            }
            destroyQueue.Clear();
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) { c.destroyed = true; components.Remove(c); }
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int activation, resumeFrame;
        internal double resumeTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime => EngineLoop.FrameTime;
        public static float time => (float)EngineLoop.time;
        public static int frameCount => EngineLoop.frame;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>The key is down during the next frame only.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }
}
