// Plain stand-in for the Unity engine: only the members the scripts call, plus the player loop
// (Engine.Frame) that plays the engine's part and what a test reads. It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal bool kept;

        /// <summary>
        /// Unlike Unity, which destroys at the end of the current frame, this stub destroys at
        /// once, so the object compares equal to null right after the call.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.scene.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            obj.kept = true;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Awake is sent even when the object is inactive, unlike Unity, which waits until the
        /// object is first activated.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, transform = transform, name = name };
            components.Add(component);
            component.Send("Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform;
        internal bool started;

        // Finds a message such as Awake, Start, Update or an Invoke target by name, private ones included.
        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
        }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.time + time));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform
    {
        public Vector3 position;
    }

    public struct Vector3
    {
        public float x, y, z;
    }

    public class AudioClip : Object
    {
    }

    public static class AudioSource
    {
        /// <summary>
        /// Only logs the clip's name, where Unity plays it from a temporary audio source at the
        /// position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Debug.Log("Played clip " + clip?.name);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isPlaying { get; internal set; } = true;

        /// <summary>
        /// Only clears isPlaying and logs, where Unity closes the player.
        /// </summary>
        public static void Quit()
        {
            isPlaying = false;
            Debug.Log("Application quit");
        }

        /// <summary>
        /// Only logs, where Unity opens the address.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Opened " + url);
        }
    }

    public static class Debug
    {
        public static readonly List<string> logged = new List<string>();

        public static void Log(object message)
        {
            logged.Add(Convert.ToString(message));
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static string GetString(string key) => values.TryGetValue(key, out object value) && value is string text ? text : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int number ? number : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }

    /// <summary>
    /// The player loop, in the engine's place.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        public static float time { get; private set; }

        /// <summary>
        /// Runs one frame: time advances by seconds, new components get Start, every component of an
        /// active object gets Update, then each Invoke that fell due runs.
        /// </summary>
        public static void Frame(float seconds)
        {
            time += seconds;
            foreach (Component component in Running().Where(c => !c.started).ToList())
            {
                component.started = true;
                component.Send("Start");
            }
            foreach (Component component in Running().ToList())
            {
                component.Send("Update");
            }
            foreach (var call in invokes.Where(i => i.due <= time).ToList())
            {
                invokes.Remove(call);
                if (!call.target.destroyed)
                {
                    call.target.Send(call.method);
                }
            }
        }

        static IEnumerable<Component> Running()
        {
            return scene.Where(o => o.activeSelf).SelectMany(o => o.components).Where(c => !c.destroyed);
        }

        /// <summary>
        /// A clean start: every object destroyed, kept ones too, and the stand-ins' state cleared.
        /// </summary>
        public static void Reset()
        {
            scene.ToList().ForEach(Object.Destroy);
            invokes.Clear();
            time = 0;
            PlayerPrefs.DeleteAll();
            Debug.logged.Clear();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.isPlaying = true;
            SceneManagement.SceneManager.activeSceneName = "game";
            Advertisements.Advertisement.initialized = false;
            GoogleMobileAds.Api.MobileAds.initialized = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string activeSceneName { get; internal set; } = "game";

        /// <summary>
        /// Loads at once, destroying every object not kept, where Unity completes a LoadScene in
        /// the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.scene.Where(o => !o.kept).ToList().ForEach(Object.Destroy);
            activeSceneName = sceneName;
            Debug.Log("Loaded scene " + sceneName);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Only logs the event name and ignores the data, which Unity sends with the event.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics event " + customEventName);
        }
    }
}
