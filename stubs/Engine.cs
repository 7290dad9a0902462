// Stands in for the Unity engine (not the engine itself): the frame loop, time, input, physics,
// scenes and resources, written from what src/ calls. Stand-in only members say so.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: the host's frame loop.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static bool loading;
        internal static float scaledTime;

        /// <summary>
        /// One frame: a pending scene load, Start, Update, triggers, then due Invokes.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            SceneManager.LoadPending();
            Time.deltaTime = seconds * Time.timeScale;
            scaledTime += Time.deltaTime;
            Input.NextFrame();
            foreach (var behaviour in behaviours.ToList().Where(b => b.Running && !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in behaviours.ToList())
            {
                if (behaviour.Running && behaviour.started)
                    behaviour.Send("Update");
            }
            Physics.Step();
            foreach (var call in invokes.Where(c => c.due <= scaledTime).ToList())
            {
                invokes.Remove(call);
                if (call.target)
                    call.target.Send(call.method);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        E, P, Q, R, W
    }

    public static class Input
    {
        static HashSet<KeyCode> typed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>
        /// True only in the frame after the key was pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// Stand-in only: the host hands on a key pressed since the last frame.
        /// </summary>
        public static void Press(KeyCode key) => typed.Add(key);

        internal static void NextFrame()
        {
            down = typed;
            typed = new HashSet<KeyCode>();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Stand-in only: set once Quit was called, for the host to stop.
        /// </summary>
        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            Console.WriteLine("quit");
            quitRequested = true;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var asset) ? asset as T : null;

        /// <summary>
        /// Stand-in only: what a Resources folder holds under that path.
        /// </summary>
        public static void Add(string path, Object asset) => assets[path] = asset;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();

        /// <summary>
        /// The colliders on active objects of the mask's layers whose box meets the given box.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) =>
            Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Meets(center, halfExtents)).ToArray();

        /// <summary>
        /// A collider of an object with a Rigidbody that enters a trigger sends OnTriggerEnter to
        /// the trigger's object, once per entry.
        /// </summary>
        internal static void Step()
        {
            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (var other in colliders.Where(c => c != trigger && c.GetComponent<Rigidbody>() != null))
                {
                    if (trigger.Meets(other.transform.position + other.center, other.size * 0.5f) && now.Add((trigger, other)) && !touching.Contains((trigger, other)))
                        trigger.gameObject.SendMessage("OnTriggerEnter", other);
                }
            }
            touching = now;
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string next;

        /// <summary>
        /// Stand-in only: a scene of the build, and what builds it.
        /// </summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>
        /// The scene is built at the next frame; every object of the current one is destroyed.
        /// </summary>
        public static void LoadScene(string sceneName) => next = sceneName;

        internal static void LoadPending()
        {
            if (next == null)
                return;
            var build = scenes[next];
            Console.WriteLine($"scene {next} loaded");
            next = null;
            foreach (var gameObject in Engine.objects.ToList())
                Object.Destroy(gameObject);
            Engine.loading = true;
            build();
            Engine.loading = false;
            foreach (var behaviour in Engine.behaviours.ToList())
                behaviour.Sync();
        }
    }
}
