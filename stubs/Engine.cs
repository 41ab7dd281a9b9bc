// Stand-in for the Unity engine: only what the game's scripts call, so that they build and run on
// .NET. Every change a player would see or hear is written as one console line stamped with game
// time. PlayerLoop is the engine's frame loop, driven here by the host (the example).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public static class Mathf
    {
        public static int Max(int a, int b) => a > b ? a : b;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        /// <summary>
        /// Values live only in this static dictionary for the life of the process, so they carry
        /// over between scenes and tests but are never written to disk, unlike Unity's PlayerPrefs,
        /// which persists them.
        /// </summary>
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        /// <summary>
        /// A settable field with a fixed value here, where Unity's Application.identifier is a
        /// read-only property taken from the build.
        /// </summary>
        public static string identifier = "com.example.ambulance";

        public static void OpenURL(string url) => PlayerLoop.Log("opens " + url);
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];

        /// <summary>
        /// Switching an object on or off only logs a line. Unlike Unity, no OnEnable or OnDisable
        /// is sent to its behaviours, and the same holds when a Behaviour's enabled is set.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                PlayerLoop.Log(name + (value ? " on" : " off"));
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            all.Where(o => o.activeInHierarchy && o.transform.IsChildOf(transform)).SelectMany(o => o.components.OfType<T>()).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public static T FindObjectOfType<T>() where T : Component =>
            GameObject.all.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;

        public bool IsChildOf(Transform ancestor) => this == ancestor || (parent != null && parent.IsChildOf(ancestor));
    }

    public class Behaviour : Component
    {
        public virtual bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal bool awake, started;

        public void Invoke(string methodName, float time) => invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.target == this && i.method == methodName);

        public static void print(object message) => PlayerLoop.Log(message.ToString());

        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class AudioClip
    {
        public string name;
    }

    public class Texture
    {
        public string name;
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class MeshRenderer : Component
    {
        Material own;
        public Material material => own ??= new Material();
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>Turning a source on plays its clip, as a source set to play on awake does.</summary>
        public override bool enabled
        {
            get => base.enabled;
            set
            {
                if (value && !base.enabled)
                {
                    Play();
                }
                base.enabled = value;
            }
        }

        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip sound) => PlayerLoop.Log(gameObject.name + " plays sound " + sound?.name);
    }

    public class Animation : Behaviour
    {
        public void Play(string animation) => PlayerLoop.Log(gameObject.name + " plays animation " + animation);
    }

    /// <summary>A Java class or object on the phone: a call is reported and does nothing else.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string javaName;

        public AndroidJavaObject(string javaName) => this.javaName = javaName;

        /// <summary>
        /// Returns a new reported object whatever the field, so only T of AndroidJavaObject works
        /// and any other T throws InvalidCastException, whereas Unity reads the real field's value.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(javaName + "." + fieldName);

        public void Call(string methodName, params object[] args) => PlayerLoop.Log("calls " + javaName + "." + methodName);

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    /// <summary>
    /// The frame loop. Clear empties the scene for a new one to be built silently; Start calls Awake
    /// and Start; Run plays frames that advance game time scaled by timeScale, call the Invokes that
    /// are due and call Update on enabled behaviours of active objects.
    /// </summary>
    public static class PlayerLoop
    {
        public const float frame = 0.02f;
        static bool loading;
        static double clock;

        public static void Log(string line)
        {
            if (!loading)
            {
                Console.WriteLine("[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] " + line);
            }
        }

        public static void Clear()
        {
            GameObject.all.Clear();
            MonoBehaviour.invokes.Clear();
            loading = true;
        }

        public static void Start()
        {
            loading = false;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.awake))
            {
                b.awake = true;
                b.Send("Awake");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frame); i > 0; i--)
            {
                Time.deltaTime = frame * Time.timeScale;
                Time.time = (float)(clock += Time.deltaTime);
                Start();
                foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && b.gameObject.activeInHierarchy))
                {
                    b.Send("Update");
                }
                for (var due = NextDue(); due.target != null; due = NextDue())
                {
                    MonoBehaviour.invokes.Remove(due);
                    due.target.Send(due.method);
                }
            }
        }

        static (MonoBehaviour target, string method, float due) NextDue() =>
            MonoBehaviour.invokes.Where(i => i.due <= Time.time + 0.001f).OrderBy(i => i.due).FirstOrDefault();

        static List<MonoBehaviour> Behaviours() =>
            GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        /// <summary>
        /// A plain field with no clamping, whereas Unity's Image.fillAmount keeps any value set
        /// within 0 to 1.
        /// </summary>
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene asked for, which the host loads once the call that asked is over.</summary>
        public static string requested;

        public static void LoadScene(string sceneName)
        {
            requested = sceneName;
            PlayerLoop.Log("loads scene " + sceneName);
        }
    }
}
