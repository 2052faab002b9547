// Stand-in for Unity's engine API, written for this project: the objects and components that the
// scripts and the example use. Engine.cs holds the live ones and plays them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>A new GameObject at position and rotation with its own copies of the original's components.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                copy.Add(component.Copy());
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A new object in the live scene, with a Transform.</summary>
        public GameObject()
        {
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.unstarted.Add(behaviour);
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Logs the value as a line; the log is standard error, apart from what the host shows.</summary>
        public static void print(object message) => Console.Error.WriteLine(message);
    }

    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    /// <summary>An infinite plane through its transform's position, facing normal (a unit vector).</summary>
    public class Collider : Component
    {
        public Vector3 normal;
    }

    public struct ContactPoint
    {
        public readonly Vector3 normal;

        internal ContactPoint(Vector3 normal) => this.normal = normal;
    }

    public class Collision
    {
        public readonly Collider collider;
        public readonly ContactPoint[] contacts;
        public Transform transform => collider.transform;

        internal Collision(Collider collider)
        {
            this.collider = collider;
            contacts = new[] { new ContactPoint(collider.normal) };
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Camera : Component
    {
        /// <summary>The camera whose object is tagged "MainCamera".</summary>
        public static Camera main => Engine.objects.FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent<Camera>();
    }
}
