// Stand-in for the Unity engine's objects and components: only the members that the scripts, the
// example and the tests call. Not the real engine.
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies the original's object with all its components; fields that point at the original's
        /// object or components point at the copy's.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject clone = new GameObject(source.name + "(Clone)");
            Dictionary<Object, Object> copies = new Dictionary<Object, Object> { [source] = clone };
            clone.components.Clear();
            foreach (Component component in source.components)
            {
                Component copy = (Component)component.MemberwiseClone();
                copies[component] = copy;
                clone.components.Add(copy);
            }
            foreach (Component copy in clone.components)
            {
                for (System.Type type = copy.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object value && copies.TryGetValue(value, out Object mapped))
                        {
                            field.SetValue(copy, mapped);
                        }
                    }
                }
            }
            clone.transform.position = position;
            return (T)copies[original];
        }

        /// <summary>
        /// Destroys the object at the end of the frame; null or an object already gone is a no-op.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.doomed.Add(gameObject);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        /// <summary>
        /// An object made before any scene is loaded is an asset (a prefab): it never runs and Find
        /// does not see it.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            if (Engine.active >= 0)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName) => Engine.Send(this, methodName, null);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles += new Vector3(xAngle, yAngle, zAngle);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
    }

    public class Animator : Component
    {
        // Immutable, so that a copy made by Instantiate does not share the original's parameters.
        private ImmutableDictionary<string, int> integers = ImmutableDictionary<string, int>.Empty;

        public void SetInteger(string name, int value) => integers = integers.SetItem(name, value);
        public int GetInteger(string name) => integers.GetValueOrDefault(name);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }
}
