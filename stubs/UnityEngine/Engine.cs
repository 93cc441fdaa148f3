// Stand-in for the Unity engine's player loop, physics triggers and scene loading, run by the host
// part (the example and the tests). Not the real engine: no renderer and no solid collisions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const double step = 0.02;

        /// <summary>The build scenes in build order: a name and what the editor would put in it.</summary>
        public static List<(string name, Action make)> scenes;
        /// <summary>The keys held in the coming frame; the host part sets them.</summary>
        public static HashSet<KeyCode> held;
        /// <summary>The objects of the active scene.</summary>
        public static List<GameObject> objects;
        public static bool quit;
        internal static HashSet<KeyCode> previous;
        internal static List<GameObject> doomed;
        internal static List<(MonoBehaviour behaviour, string method, float time)> invokes;
        internal static int frames, active, load;
        private static HashSet<(GameObject, GameObject)> touching;

        static Engine() => Reset();

        public static void Reset()
        {
            scenes = new List<(string, Action)>();
            held = new HashSet<KeyCode>();
            previous = new HashSet<KeyCode>();
            objects = new List<GameObject>();
            doomed = new List<GameObject>();
            invokes = new List<(MonoBehaviour, string, float)>();
            touching = new HashSet<(GameObject, GameObject)>();
            quit = false;
            frames = 0;
            active = load = -1;
        }

        /// <summary>
        /// One frame of one fixed step: Start, FixedUpdate, physics, Update, due Invokes, then the
        /// destroys and the scene load.
        /// </summary>
        public static void Frame()
        {
            frames++;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start", null);
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                Call(behaviour, "FixedUpdate", null);
            }
            Physics();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                Call(behaviour, "Update", null);
            }
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (!invoke.behaviour.gameObject.destroyed)
                {
                    Call(invoke.behaviour, invoke.method, null);
                }
            }
            previous = new HashSet<KeyCode>(held);
            DestroyDoomed();
            if (load >= 0)
            {
                doomed.AddRange(objects);
                DestroyDoomed();
                active = load;
                load = -1;
                scenes[active].make();
            }
        }

        internal static void Send(GameObject gameObject, string method, object argument)
        {
            foreach (Component component in gameObject.components.ToList())
            {
                Call(component, method, argument);
            }
        }

        private static void Call(Component component, string method, object argument)
        {
            MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(component, info.GetParameters().Length == 0 ? null : new[] { argument });
        }

        private static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// Moves each Rigidbody2D by its velocity; an object with a Rigidbody2D and another with a
        /// Collider2D that start to overlap (unit squares, touching edges do not count) both get
        /// OnTriggerEnter2D with the other's collider.
        /// </summary>
        private static void Physics()
        {
            List<GameObject> colliders = objects.Where(o => o.GetComponent<Collider2D>() != null).ToList();
            foreach (GameObject body in objects.Where(o => o.GetComponent<Rigidbody2D>() != null).ToList())
            {
                Vector2 velocity = body.GetComponent<Rigidbody2D>().velocity;
                body.transform.position += new Vector3((float)(velocity.x * step), (float)(velocity.y * step), 0);
                if (body.GetComponent<Collider2D>() == null)
                {
                    continue;
                }
                foreach (GameObject other in colliders.Where(o => o != body))
                {
                    Vector3 distance = body.transform.position - other.transform.position;
                    if (Math.Abs(distance.x) >= 1 || Math.Abs(distance.y) >= 1)
                    {
                        touching.Remove((body, other));
                    }
                    else if (touching.Add((body, other)))
                    {
                        Send(body, "OnTriggerEnter2D", other.GetComponent<Collider2D>());
                        Send(other, "OnTriggerEnter2D", body.GetComponent<Collider2D>());
                    }
                }
            }
        }

        private static void DestroyDoomed()
        {
            while (doomed.Count > 0)
            {
                GameObject gameObject = doomed[0];
                doomed.RemoveAt(0);
                if (!gameObject.destroyed)
                {
                    gameObject.destroyed = true;
                    objects.Remove(gameObject);
                    Send(gameObject, "OnDestroy", null);
                }
            }
        }
    }
}
