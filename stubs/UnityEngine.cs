// Stand-in for the parts of the Unity engine's core API (UnityEngine) that the scripts call. There is
// one scene, GameObject.Scene; the example host fills it and sends the engine's messages. Members
// marked "for the host" are not Unity's: they let the host play the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Removes the object and its children at once, unlike Unity, where destruction waits until
        /// the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                gameObject.transform.SetParent(null);
                GameObject.Scene.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        // Marks the object to be kept when the host loads the scene again.
        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).KeptOnLoad = true;
        }

        // A copy of the original's object, with its components and children, under parent.
        public static T Instantiate<T>(T original, Transform parent) where T : Component
        {
            GameObject copy = original.gameObject.Clone(parent);
            copy.name = original.name + "(Clone)";
            return (T)copy.components[original.gameObject.components.IndexOf(original)];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Checks only each object's own activeSelf, unlike Unity, which also skips objects
            // whose parent is inactive.
            return GameObject.Scene.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        // For the host: every object of the loaded scene.
        public static readonly List<GameObject> Scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            Scene.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; }
        // For the host: set by DontDestroyOnLoad.
        public bool KeptOnLoad { get; set; }

        /// <summary>
        /// Only activation sends OnEnable, and only to this object's own components, unlike Unity,
        /// which also sends OnDisable on deactivation and notifies active children.
        /// </summary>
        public void SetActive(bool value)
        {
            bool enabling = value && !activeSelf;
            activeSelf = value;
            if (enabling)
            {
                SendMessage("OnEnable");
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            // Only activeSelf is checked here too; Unity's Find also skips objects under an
            // inactive parent.
            return Scene.FirstOrDefault(o => o.activeSelf && o.name == name);
        }

        /// <summary>
        /// The copy gets no Awake or OnEnable call, unlike Unity's Instantiate.
        /// </summary>
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            foreach (Component component in components.Skip(1))
            {
                copy.components.Add(component.CloneFor(copy));
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }

        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                method?.Invoke(component, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CloneFor(GameObject owner)
        {
            // This is a shallow copy: fields that point at objects inside the copied hierarchy
            // still point at the originals, unlike Unity, which redirects them to the copies.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Runs the whole routine at once and ignores what it yields, unlike Unity, which
            // resumes it across frames.
            while (routine.MoveNext())
            {
            }
            return new Coroutine();
        }
    }

    public class Coroutine
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Vector3 eulerAngles { get; set; }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform value)
        {
            parent?.children.Remove(this);
            parent = value;
            value?.children.Add(this);
        }
    }

    public class Camera : Component
    {
        public float fieldOfView { get; set; } = 60f;
    }

    public class WheelCollider : Component
    {
        public float suspensionDistance { get; set; }
    }

    public class AudioSource : Component
    {
    }

    public class Sprite : Object
    {
    }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
    }

    public static class Input
    {
        public static bool touchSupported { get; set; }
        // For the host: the fingers of this frame.
        public static Touch[] touches { get; set; } = new Touch[0];
        // For the host: the wheel of this frame.
        public static Vector2 mouseScrollDelta { get; set; }
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static float GetAxis(string axisName)
        {
            // Any axis name gives the wheel's y value, unlike Unity, where each axis is defined in
            // the input settings.
            return mouseScrollDelta.y;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public override string ToString()
        {
            return $"({x}, {y}, {z})";
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }

    public enum TextAnchor
    {
        MiddleLeft,
        MiddleRight
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; set; } = 1f / 60f;
    }

    public static class GUI
    {
        // For the host: where the mouse was clicked for this frame's buttons.
        public static Vector2? PendingClick { get; set; }

        public static bool Button(Rect position, string text)
        {
            if (PendingClick is Vector2 click && position.Contains(click))
            {
                PendingClick = null;
                return true;
            }
            return false;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }
}
