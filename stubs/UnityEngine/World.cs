// Stand-in for the Unity engine: the frame loop that calls the scripts as the engine does, time, log,
// input device, cursor and scene loading. A host (the example, the tests) builds objects and steps frames.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        static int frame;

        public static IReadOnlyList<GameObject> Objects => objects;

        // One frame of 0.02 s.
        public static void Step()
        {
            Time.time = ++frame * Time.deltaTime;
            var live = objects.Where(o => o.activeInHierarchy).ToArray();
            foreach (var b in Behaviours(live))
            {
                if (started.Add(b)) Call(b, "Start");
            }
            // Each frame runs FixedUpdate exactly once, before Update; Unity may run FixedUpdate
            // zero, one or several times in a frame, depending on how long the frame took.
            foreach (var b in Behaviours(live)) Call(b, "FixedUpdate");
            Physics.Step(live.Where(o => o.activeInHierarchy).ToArray());
            foreach (var b in Behaviours(live)) Call(b, "Update");
            foreach (var i in invokes.Where(i => i.time <= Time.time + 1e-4f).ToArray())
            {
                invokes.Remove(i);
                if (i.behaviour) Call(i.behaviour, i.method);
            }
            foreach (var a in live.SelectMany(o => o.components.OfType<Animator>()).ToArray())
            {
                if (a.gameObject.activeInHierarchy) a.Tick();
            }
            foreach (var d in doomed.Where(d => d.time <= Time.time + 1e-4f).ToArray())
            {
                doomed.Remove(d);
                if (d.obj is GameObject go) go.Kill();
                else if (d.obj is Component c) c.gameObject.components.Remove(c);
                d.obj.destroyed = true;
            }
            SceneManagement.SceneManager.LoadRequested();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += Time.deltaTime) Step();
        }

        // Every object goes, as on leaving a scene.
        public static void Clear()
        {
            foreach (var o in objects.ToArray()) o.Kill();
            invokes.Clear();
            doomed.Clear();
            started.Clear();
            Physics.touching.Clear();
        }

        // A fresh world, for tests.
        public static void Reset()
        {
            Clear();
            frame = 0;
            Time.time = 0;
            Input.Clear();
            SceneManagement.SceneManager.Clear();
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject[] live) => live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        // Calls a method by name, public or private, on a started behaviour of an active object.
        static void Call(MonoBehaviour b, string method)
        {
            if (started.Contains(b) && b.gameObject.activeInHierarchy) Call(b, method, new object[0]);
        }

        internal static void Call(Component c, string method, object[] args)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                methods[key] = m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
            }
            if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? new object[0] : args, null);
        }

        // Sends a message to every script on the object, as collisions and animation events do.
        internal static void Send(GameObject go, string method, params object[] args)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) Call(b, method, args);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s, so every frame is as long as one fixed step; in Unity deltaTime varies
        /// from frame to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Prints to standard output; Unity sends the message to its Console window and player log.
        /// </summary>
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public enum KeyCode { Space, Escape, Q }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    // The input device is a stand-in too: the host sets axes, keys, mouse buttons and named buttons;
    // Down and Up hold in the one frame after a change.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetKey(KeyCode key, bool down) => Set(key.ToString(), down);
        public static void SetMouseButton(int button, bool down) => Set("mouse " + button, down);
        public static void SetButton(string buttonName, bool down) => Set(buttonName, down);

        static void Set(string name, bool down)
        {
            if (down) held.Add(name);
            else held.Remove(name);
        }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        /// <summary>
        /// Only the sign of the axis survives here; Unity's GetAxisRaw gives the unsmoothed value,
        /// which for an analog stick can lie anywhere between -1 and 1.
        /// </summary>
        public static float GetAxisRaw(string axisName) => System.MathF.Sign(GetAxis(axisName));
        public static bool GetButtonDown(string buttonName) => Down(buttonName);
        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => Down(key.ToString());
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key.ToString()) && heldBefore.Contains(key.ToString());
        public static bool GetMouseButton(int button) => held.Contains("mouse " + button);
        public static bool GetMouseButtonDown(int button) => Down("mouse " + button);

        static bool Down(string name) => held.Contains(name) && !heldBefore.Contains(name);

        internal static void EndFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(held);
        }

        internal static void Clear()
        {
            axes.Clear();
            held.Clear();
            heldBefore.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, System.Action> scenes = new Dictionary<int, System.Action>();
        static int? requested;

        // What the build settings hold: the host registers the builder of each scene index.
        public static void AddScene(int sceneBuildIndex, System.Action build) => scenes[sceneBuildIndex] = build;

        // The load happens at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => requested = sceneBuildIndex;

        internal static void LoadRequested()
        {
            if (requested is int index)
            {
                requested = null;
                World.Clear();
                scenes[index]();
            }
        }

        internal static void Clear()
        {
            scenes.Clear();
            requested = null;
        }
    }
}
