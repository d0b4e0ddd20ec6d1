// Stand-in for the Unity engine (not to be had here): the frame loop, Time, Input, Application and Debug.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { Escape, UpArrow, DownArrow }

    public static class Time
    {
        /// <summary>
        /// Always 1/60 in this stub, unlike Unity, where deltaTime is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;

        /// <summary>
        /// Counted in frames here, so it advances only as frames run, unlike Unity, which returns
        /// wall-clock seconds.
        /// </summary>
        public static float realtimeSinceStartup => frameCount * deltaTime;

        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static KeyCode[] pressed = new KeyCode[0];

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Application
    {
        public static void Quit() { Engine.HasQuit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // The engine's own part: the scene and its frames, at 60 to a second of game time.
    public static class Engine
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> objects = new List<GameObject>();

        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        // Static fields of the scripts as loaded, restored by Clear as a new play mode would.
        static readonly List<(FieldInfo, object)> statics = typeof(MonoBehaviour).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(MonoBehaviour)))
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => (f, f.GetValue(null))).ToList();

        public static IReadOnlyList<GameObject> Objects => objects;

        public static bool HasQuit { get; internal set; }

        // Empties the scene and resets Time, for a fresh scene.
        public static void Clear()
        {
            objects.Clear();
            touching.Clear();
            Time.frameCount = 0;
            HasQuit = false;
            foreach ((FieldInfo field, object value) in statics) field.SetValue(null, value);
        }

        // Runs one frame with the keys pressed in it.
        public static void Frame(params KeyCode[] keys)
        {
            Input.pressed = keys;
            Time.frameCount++;
            // No Awake or OnEnable is ever called here, unlike Unity, which calls Awake as soon as
            // a component is added.
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
            // more times per frame on a fixed timestep.
            foreach (MonoBehaviour behaviour in behaviours) Call(behaviour, "FixedUpdate");
            foreach (MonoBehaviour behaviour in behaviours) Call(behaviour, "Update");
            Collide();
            objects.RemoveAll(o => o.destroyed);
        }

        static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            behaviour.GetType().GetMethod(method, Any)?.Invoke(behaviour, args);
        }

        static void Collide()
        {
            HashSet<(GameObject, GameObject)> now = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < objects.Count; i++)
                for (int j = i + 1; j < objects.Count; j++)
                    if (objects[i].components.OfType<BoxCollider2D>().Any(a => objects[j].components.OfType<BoxCollider2D>().Any(a.Overlaps)))
                        now.Add((objects[i], objects[j]));
            foreach ((GameObject a, GameObject b) in now.Except(touching))
            {
                foreach (MonoBehaviour behaviour in a.components.OfType<MonoBehaviour>()) Call(behaviour, "OnCollisionEnter2D", new Collision2D { gameObject = b });
                foreach (MonoBehaviour behaviour in b.components.OfType<MonoBehaviour>()) Call(behaviour, "OnCollisionEnter2D", new Collision2D { gameObject = a });
            }
            touching = now;
        }
    }
}
