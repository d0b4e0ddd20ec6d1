// Stand-in for the Unity engine (not to be had here): the components and assets that the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }

        // The length in seconds, from the WAV header: the data's size over the bytes per second.
        internal AudioClip(byte[] wav)
        {
            int byteRate = 1;
            for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
            {
                string id = Encoding.ASCII.GetString(wav, at, 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(wav, at + 16);
                if (id == "data") length = (float)BitConverter.ToInt32(wav, at + 4) / byteRate;
            }
        }
    }

    public class Sprite : Object { }

    // Assets come from the Resources folder beside the build, each read once.
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            bool audio = typeof(T) == typeof(AudioClip);
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + (audio ? ".wav" : ".png"));
            if (!loaded.ContainsKey(file) && File.Exists(file))
            {
                loaded[file] = audio ? new AudioClip(File.ReadAllBytes(file)) : new Sprite();
                loaded[file].name = Path.GetFileNameWithoutExtension(file);
            }
            return loaded.TryGetValue(file, out Object asset) ? (T)asset : null;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        float end;

        public bool isPlaying => Time.realtimeSinceStartup < end;

        public void Play()
        {
            if (clip != null) end = Time.realtimeSinceStartup + clip.length;
        }

        public void Stop() { end = 0; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f);

        public Sprite sprite;

        public Bounds bounds;
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; }

        /// <summary>
        /// Play only records the state's name here, unlike Unity's Animator, which plays the
        /// state's animation.
        /// </summary>
        public void Play(string stateName) { state = stateName; }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;

        public Vector2 size = new Vector2(1f, 1f);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Mathf.Abs(a.x + offset.x - b.x - other.offset.x) < (size.x + other.size.x) / 2
                && Mathf.Abs(a.y + offset.y - b.y - other.offset.y) < (size.y + other.size.y) / 2;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }
}
