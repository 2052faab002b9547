// Stand-in for Unity's player loop and physics, written for this project: it holds the live
// GameObjects and plays them a frame at a time. Each Rigidbody is a sphere of radius 1 and each
// Collider an infinite plane; there is no renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>The builder of each scene by build index, registered by the host.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        /// <summary>Set by Application.Quit: the host stops playing.</summary>
        public static bool quit;

        public static int frameCount;

        internal static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();

        /// <summary>The scene that SceneManager.LoadScene asked for, or -1.</summary>
        internal static int sceneToLoad = -1;

        static readonly HashSet<(Rigidbody, Collider)> touching = new HashSet<(Rigidbody, Collider)>();

        /// <summary>Drops every live object and builds the scene anew with its registered builder.</summary>
        public static void Load(int scene)
        {
            objects.Clear();
            unstarted.Clear();
            touching.Clear();
            sceneToLoad = -1;
            scenes[scene]();
        }

        /// <summary>
        /// Plays one frame with the keys held: Awake and Start for new behaviours, physics with its
        /// collision messages, Update, then a scene load that was asked for. False once Application.Quit was called.
        /// </summary>
        public static bool Frame(IEnumerable<KeyCode> held)
        {
            Input.held = new HashSet<KeyCode>(held);
            MonoBehaviour[] fresh = unstarted.ToArray();
            unstarted.Clear();
            foreach (MonoBehaviour behaviour in fresh)
            {
                Send(behaviour, "Awake", null);
            }
            foreach (MonoBehaviour behaviour in fresh)
            {
                Send(behaviour, "Start", null);
            }
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            foreach (GameObject body in objects.ToArray())
            {
                Move(body);
            }
            foreach (GameObject o in objects.ToArray())
            {
                SendAll(o, "Update", null);
            }
            Input.before = Input.held;
            frameCount++;
            if (sceneToLoad >= 0)
            {
                Load(sceneToLoad);
            }
            return !quit;
        }

        /// <summary>
        /// Moves a body by its velocity, pushes it out of every plane it sank into, taking away its
        /// velocity into that plane, and reports the planes it touches (within 0.01).
        /// </summary>
        static void Move(GameObject body)
        {
            Rigidbody rb = body.GetComponent<Rigidbody>();
            if (rb == null)
            {
                return;
            }
            Transform t = body.transform;
            t.position += rb.velocity * Time.deltaTime;
            foreach (Collider plane in objects.Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToArray())
            {
                float gap = Vector3.Dot(t.position - plane.transform.position, plane.normal) - 1;
                if (gap < 0)
                {
                    t.position -= plane.normal * gap;
                    rb.velocity -= plane.normal * Math.Min(0, Vector3.Dot(rb.velocity, plane.normal));
                }
                Collision collision = new Collision(plane);
                if (gap <= 0.01f)
                {
                    if (touching.Add((rb, plane)))
                    {
                        SendAll(body, "OnCollisionEnter", collision);
                    }
                    SendAll(body, "OnCollisionStay", collision);
                }
                else if (touching.Remove((rb, plane)))
                {
                    SendAll(body, "OnCollisionExit", collision);
                }
            }
        }

        static void SendAll(GameObject o, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(behaviour, message, argument);
            }
        }

        /// <summary>Calls the behaviour's method of that name, private too, leaving the argument out where it takes none.</summary>
        static void Send(MonoBehaviour behaviour, string message, object argument)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] arguments = method?.GetParameters().Length > 0 ? new[] { argument } : null;
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }
}
