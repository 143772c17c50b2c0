// Stand-in for the Unity engine: the frame loop, the scripts' messages, plain sphere physics, time,
// input and scene loading. Engine is the small part a host drives; it is not Unity's API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float StepSeconds = 0.02f;
        /// <summary>The scene builders in build order, as the build settings list them.</summary>
        public static Action[] Scenes = { };
        public static bool QuitRequested { get; internal set; }
        public static IReadOnlyList<GameObject> Objects => objects;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject target, float due)> doomed = new List<(GameObject, float)>();
        internal static long steps;
        internal static int activeScene, requestedScene;
        internal static float vertical, horizontal;
        internal static bool mouse, lastMouse;
        static Action click;
        static List<MonoBehaviour> unawake;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Begins from an empty world and loads scene 0.</summary>
        public static void Boot()
        {
            objects.Clear();
            doomed.Clear();
            touching.Clear();
            SceneManager.Reset();
            (steps, QuitRequested, vertical, horizontal, mouse, lastMouse, click) = (0, false, 0, 0, false, false, null);
            Load(0);
        }

        /// <summary>The input the next step reads; a UI click runs in its Update, as Unity's event system does.</summary>
        public static void SetInput(float vertical, float horizontal, bool mouse, Action click = null)
        {
            (Engine.vertical, Engine.horizontal, lastMouse, Engine.mouse, Engine.click) = (vertical, horizontal, Engine.mouse, mouse, click);
        }

        /// <summary>One frame, which is also one physics step.</summary>
        public static void Step()
        {
            foreach (var script in Active<MonoBehaviour>())
                if (!script.started && Runs(script)) { script.started = true; Send(script, "Start"); }
            // FixedUpdate runs once before each Update here, since a frame and a physics step are
            // one. Unity runs it zero or more times per frame, as elapsed time requires.
            Update("FixedUpdate");
            Physics();
            Update("Update");
            click?.Invoke();
            click = null;
            foreach (var death in doomed.Where(d => d.due <= Time.fixedTime).ToList())
            {
                doomed.Remove(death);
                death.target.Kill();
            }
            if (requestedScene >= 0) Load(requestedScene);
            steps++;
        }

        static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        static bool Runs(MonoBehaviour script) => script.enabled && !script.destroyed && script.gameObject.activeInHierarchy;
        internal static List<GameObject> ChildrenOf(Transform parent) => objects.FindAll(o => o.transform.parent == parent);

        static void Update(string message)
        {
            foreach (var script in Active<MonoBehaviour>())
                if (script.started && Runs(script)) Send(script, message);
        }

        static void Load(int index)
        {
            requestedScene = -1;
            objects.FindAll(o => o.transform.parent == null && !o.keep).ForEach(o => o.Kill());
            unawake = new List<MonoBehaviour>();
            Scenes[index]();
            var built = unawake;
            unawake = null;
            built.ForEach(Wake);
            activeScene = index;
            SceneManager.Loaded(index);
        }

        /// <summary>Awake and OnEnable, at once or, while a scene is built, once all of it is.</summary>
        internal static void Wake(MonoBehaviour script)
        {
            if (unawake != null) { unawake.Add(script); return; }
            Send(script, "Awake");
            Send(script, "OnEnable");
        }

        /// <summary>Calls a script's message by name, private ones too; an exception is logged, as Unity does.</summary>
        static void Send(MonoBehaviour script, string message, object argument = null)
        {
            var key = (script.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        static void Tell(GameObject target, string message, object argument)
        {
            foreach (var script in target.components.OfType<MonoBehaviour>().ToList())
                if (!script.destroyed) Send(script, message, argument);
        }

        /// <summary>Moves the rigidbodies, then sends the trigger and collision messages of the spheres that meet.</summary>
        static void Physics()
        {
            foreach (var body in Active<Rigidbody>()) body.transform.position += body.velocity * StepSeconds;
            var colliders = Active<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < colliders.Count; i++)
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any two spheres under different roots can meet here, with or without a
                    // Rigidbody, whereas Unity sends trigger and collision messages only when one
                    // of the pair has a Rigidbody.
                    if (a.transform.root != b.transform.root && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius)
                        now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                var enters = !touching.Contains((a, b));
                if (a.isTrigger || b.isTrigger)
                {
                    var message = enters ? "OnTriggerEnter" : "OnTriggerStay";
                    Tell(a.gameObject, message, b);
                    Tell(b.gameObject, message, a);
                }
                else if (enters)
                {
                    Tell(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                    Tell(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                }
            }
            // Pairs that separate simply drop out, so OnTriggerExit, OnCollisionStay and
            // OnCollisionExit are never sent, unlike Unity, which sends all three.
            touching = now;
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is a fixed 0.02 seconds every frame, where Unity's deltaTime is the measured
        /// duration of the last frame.
        /// </summary>
        public static float deltaTime => Engine.StepSeconds;
        public static float fixedTime => Engine.steps * Engine.StepSeconds;
    }

    public static class Input
    {
        /// <summary>
        /// This gives the set value at once, while Unity smooths keyboard axes so that the value
        /// ramps towards the held one over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Vertical" ? Engine.vertical : axisName == "Horizontal" ? Engine.horizontal : 0f;
        public static bool GetMouseButton(int button) => button == 0 && Engine.mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouse && !Engine.lastMouse;
        public static bool GetMouseButtonUp(int button) => button == 0 && !Engine.mouse && Engine.lastMouse;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Takes effect at the end of the step.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.requestedScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
        internal static void Reset() => sceneLoaded = null;
        internal static void Loaded(int index) => sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single);
    }
}
