// Stand-in for the Unity engine (UnityEngine), not the engine itself: it draws, plays and simulates
// nothing. It holds the members that the game's scripts call, and Host, the engine's own side, through
// which the example and the tests run frames, game time and scene loads as Unity's player loop would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A destroyed GameObject leaves the scene.
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject) Host.objects.Remove(gameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        // Calls the method of this script, whatever its access, once that much game time has passed.
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.time + time));

        public static void print(object message) => Debug.Log(message);

        internal void Call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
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

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // The shortest turn that takes Vector3.forward to the given direction.
        public static Quaternion LookRotation(Vector3 forward)
        {
            var length = MathF.Sqrt(forward.x * forward.x + forward.y * forward.y + forward.z * forward.z);
            if (length == 0) return identity;
            var (dx, dy, dz) = (forward.x / length, forward.y / length, forward.z / length);
            if (1 + dz < 1e-6f) return new Quaternion(0, 1, 0, 0);
            var norm = MathF.Sqrt(dy * dy + dx * dx + (1 + dz) * (1 + dz));
            return new Quaternion(-dy / norm, dx / norm, 0, (1 + dz) / norm);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v + w t + q x t, where t = 2 (q x v)
            float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
        }
    }

    public class AudioSource : Component
    {
        public void Play() => Debug.Log("AudioSource: " + gameObject.name + " plays");
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class Sprite : Object
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    // Held in memory for the run of the program.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void Save() { }
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        // The host loads the scene at the end of the frame.
        public static void LoadLevel(string name) => Host.levelToLoad = name;
        public static void OpenURL(string url) => Debug.Log("Application: open " + url);
        public static void Quit() => Debug.Log("Application: quit");
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Screen
    {
        public static ScreenOrientation orientation;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        // True only in the frame in which the host releases the key.
        public static bool GetKeyUp(KeyCode key) => Host.keyReleased == key;
    }

    // The engine's own side: the example and the tests drive it in place of Unity's player loop.
    public static class Host
    {
        // Builds the named scene; set by the program that plays Unity's part.
        public static Action<string> loader;
        public static KeyCode? keyReleased;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour script, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double time;
        internal static string levelToLoad;

        // One frame of that much real time, of which Time.timeScale passes as game time. Returns
        // whether a scene was loaded at its end.
        public static bool Frame(float seconds)
        {
            time += seconds * Time.timeScale;
            var scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(s => !s.awoken))
            {
                script.awoken = true;
                script.Call("Awake");
            }
            foreach (var script in scripts.Where(s => !s.started && s.gameObject.activeInHierarchy))
            {
                script.started = true;
                script.Call("Start");
            }
            foreach (var script in scripts.Where(s => s.started && s.gameObject.activeInHierarchy)) script.Call("Update");
            foreach (var due in invokes.Where(i => i.due <= time + 1e-6).ToList())
            {
                invokes.Remove(due);
                due.script.Call(due.method);
            }
            keyReleased = null;
            if (levelToLoad == null) return false;
            // The old scene's scripts are destroyed.
            foreach (var script in objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(s => s.awoken)) script.Call("OnDestroy");
            objects.Clear();
            invokes.Clear();
            Application.loadedLevelName = levelToLoad;
            levelToLoad = null;
            loader(Application.loadedLevelName);
            return true;
        }

        // The app starts anew: no scene, nothing saved, the services as on a new install.
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            time = 0;
            levelToLoad = null;
            keyReleased = null;
            Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
            Advertisements.Advertisement.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
        }
    }
}
