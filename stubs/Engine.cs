// Stand-in for the Unity engine: not Unity's code, only the members that src/ and the example call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal static readonly List<GameObject> Live = new List<GameObject>();

        /// <summary>
        /// Every object of the loaded scene that is a T: the game objects and their components.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Live.SelectMany(o => o.Components.Prepend<Object>(o)).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            Live.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Nothing runs on the new component here, unlike Unity, which calls Awake at once when
            // AddComponent adds a MonoBehaviour.
            T component = new T { gameObject = this };
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method of that name, private or not, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in Components.ToArray())
            {
                // A name no component has is silently skipped here, unlike Unity, whose
                // SendMessage by default logs an error when nothing receives it.
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Searches this object, then its parents.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field here: moving a parent does not move its children, unlike Unity, where a
        /// child's world position follows its parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Collider2D : Component
    {
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            return parameters.TryGetValue(name, out float value) ? (int)value : 0;
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up => new Vector2(0.0f, 1.0f);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0.0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        /// <summary>
        /// One frame is one fixed step of 0.02 s.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        None,
        Space,
        LeftShift,
        E
    }

    /// <summary>
    /// The keyboard is a device: the host sets, frame by frame, the axis values and the keys held.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetKeys(params KeyCode[] keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0.0f;
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldBefore.Contains(key);
    }
}
