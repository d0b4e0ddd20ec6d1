// Stand-in for the Unity engine (not to be had here): objects, components and the scene's game objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Clones the original's game object with a copy of each of its components.
        public static T Instantiate<T>(T original) where T : Component
        {
            GameObject source = original.gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.transform.position = source.transform.position;
            foreach (Component component in source.components)
            {
                // MemberwiseClone copies every field, private ones included, and leaves any list
                // or array shared with the original; Unity copies only serialized fields and makes
                // new lists.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.started = false;
                copy.components.Add(clone);
            }
            return (T)copy.components[source.components.IndexOf(original)];
        }

        // The object leaves the scene at the end of the frame.
        public static void Destroy(GameObject obj) { obj.destroyed = true; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        internal bool destroyed;

        public readonly Transform transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

        /// <summary>
        /// Transform is not in the components list here, so GetComponent&lt;Transform&gt;() gives
        /// null, unlike Unity, which returns the object's transform.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }
}
