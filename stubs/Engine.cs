// Stand-in for the game engine: the engine types the scripts call, and the host's side of the engine
// (Engine: the loaded scene and its frames). It draws and plays nothing; it keeps the state the scripts
// set, so that a host or a test can show it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A missing object tests false.
        public static implicit operator bool(Object o) => o is not null;

        // Copies a prefab with its components into the loaded scene, at a place.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject prefab = (GameObject)original;
            GameObject copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
            foreach (Component part in prefab.components.Skip(1))
            {
                copy.Attach((Component)part.MemberwiseClone());
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.objects.Add(copy);
            return copy;
        }

        public static T FindObjectOfType<T>() => Engine.Parts().OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// This stub matches the whole name only; Unity's Find also accepts a path through the
        /// hierarchy, such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);

        /// <summary>
        /// An unknown tag gives null in this stub, unlike Unity, which throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.activeSelf && o.tag == tag);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        /// <summary>
        /// This stub only flips the flag; Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        internal Component Attach(Component part)
        {
            part.gameObject = this;
            components.Add(part);
            return part;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 eulerAngles => rotation.eulerAngles;

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float yaw = MathF.Atan2(d.x, d.z), pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z));
            rotation = Quaternion.Euler(pitch * Quaternion.Deg, yaw * Quaternion.Deg, 0);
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

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    // This stand-in keeps a rotation as its Euler angles in degrees, applied z, then x, then y.
    public struct Quaternion
    {
        internal const float Deg = 180 / MathF.PI;
        /// <summary>
        /// Angles are kept exactly as given, so Euler(0, -90, 0) reads back a y of -90 here, where
        /// Unity reports them normalized to 0 to 360, giving 270.
        /// </summary>
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float x = q.eulerAngles.x / Deg, y = q.eulerAngles.y / Deg, z = q.eulerAngles.z / Deg;
            v = new Vector3(v.x * MathF.Cos(z) - v.y * MathF.Sin(z), v.x * MathF.Sin(z) + v.y * MathF.Cos(z), v.z);
            v = new Vector3(v.x, v.y * MathF.Cos(x) - v.z * MathF.Sin(x), v.y * MathF.Sin(x) + v.z * MathF.Cos(x));
            return new Vector3(v.x * MathF.Cos(y) + v.z * MathF.Sin(y), v.y, v.z * MathF.Cos(y) - v.x * MathF.Sin(y));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// This gives "RGBA(1, 0.6, 0, 1)", where Unity prints three decimals, "RGBA(1.000, 0.600,
        /// 0.000, 1.000)".
        /// </summary>
        public override string ToString() => FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})");
    }

    public class Canvas : Behaviour { }

    public class Light : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Kept in a plain text file, one "key, kind, value" a line, so that the next start finds them.
    public static class PlayerPrefs
    {
        public static string file = "playerprefs.txt";

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key) => int.Parse(Get(key, "int") ?? "0");
        public static float GetFloat(string key) => float.Parse(Get(key, "float") ?? "0", CultureInfo.InvariantCulture);
        public static string GetString(string key) => Get(key, "string") ?? "";
        public static void SetInt(string key, int value) => Set(key, "int", value.ToString());
        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "string", value);
        public static void DeleteAll() => File.Delete(file);

        static Dictionary<string, string[]> Read() =>
            File.Exists(file) ? File.ReadLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0]) : new Dictionary<string, string[]>();

        static string Get(string key, string kind) => Read().TryGetValue(key, out string[] p) && p[1] == kind ? p[2] : null;

        /// <summary>
        /// Each Set rewrites the whole file at once; Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, string kind, string value)
        {
            Dictionary<string, string[]> prefs = Read();
            prefs[key] = new[] { key, kind, value };
            File.WriteAllLines(file, prefs.Values.Select(p => string.Join("\t", p)));
        }
    }

    public static class QualitySettings
    {
        static int level;

        /// <summary>
        /// This stub only records the index; Unity applies that level's settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Time
    {
        public static float timeScale = 1;

        // Each frame is a sixtieth of a second, scaled.
        public static float deltaTime => timeScale / 60;
    }

    public enum KeyCode { Escape }

    // Keys and buttons of this frame, fed by the host.
    public static class Input
    {
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool GetButtonDown(string button) => down.Contains(button);
        public static bool GetButtonUp(string button) => up.Contains(button);

        public static void Press(string button) => down.Add(button);
        public static void Release(string button) => up.Add(button);
        public static void Tap(KeyCode key) => keysUp.Add(key);

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            keysUp.Clear();
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; private set; }
        public static string loadedLevelName { get; private set; }

        // The scene is replaced at the end of the frame.
        public static void LoadLevel(int index) => Engine.toLoad = index;
        public static void Quit() => Engine.quit = true;
        /// <summary>
        /// This stub only logs the address and opens nothing.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Opening " + url);

        internal static void Loaded(int index)
        {
            loadedLevel = index;
            loadedLevelName = Engine.scenes[index];
        }
    }

    // The host's side of the engine: the scene list, the loaded scene and its frames.
    public static class Engine
    {
        public static string[] scenes = new string[0];
        public static Func<int, List<GameObject>> build;
        public static List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static int? toLoad;

        public static void Load(int index)
        {
            if (index < 0 || index >= scenes.Length)
            {
                Debug.Log("Scene " + index + " couldn't be loaded: it is not in the build");
                return;
            }
            Application.Loaded(index);
            objects = build(index);
        }

        // Start for each behaviour not yet started, then Update and LateUpdate; a scene that was asked
        // for is loaded at the end.
        public static void Frame()
        {
            // This loop never calls Awake or OnEnable, which Unity calls before Start.
            foreach (Behaviour b in Running().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            Running().ForEach(b => Call(b, "Update"));
            Running().ForEach(b => Call(b, "LateUpdate"));
            Input.EndFrame();
            if (toLoad is int index)
            {
                toLoad = null;
                Load(index);
            }
        }

        internal static IEnumerable<Component> Parts() => objects.Where(o => o.activeSelf).SelectMany(o => o.components);

        static List<Behaviour> Running() => Parts().OfType<Behaviour>().Where(b => b.enabled).ToList();

        // As the engine does, a script's exception is logged and the frame goes on.
        static void Call(Behaviour b, string method)
        {
            try
            {
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field in this stub: Unity clamps the value to the slider's range and raises
        /// onValueChanged, neither of which happens here.
        /// </summary>
        public float value;
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        /// <summary>
        /// This stays null until PlayGamesPlatform.Activate sets it, so localUser throws before
        /// that; Unity starts with a default platform.
        /// </summary>
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }

    // Android's Java bridge: records the calls; startActivity prints what would be started.
    public class AndroidJavaObject
    {
        readonly string className;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string field) => (T)(typeof(T) == typeof(string) ? className + "." + field : (object)new AndroidJavaObject(className + "." + field));

        public T Call<T>(string method, params object[] args)
        {
            Call(method, args);
            return (T)(object)this;
        }

        public void Call(string method, params object[] args)
        {
            calls.Add(method + "(" + string.Join(", ", args) + ")");
            if (method == "startActivity")
            {
                Debug.Log(className + "." + calls[^1]);
            }
        }

        public override string ToString() => className + " " + string.Join(" ", calls);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterPlatform
    {
        // Shows the active platform's leaderboards.
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) => Social.ShowLeaderboardUI();
    }
}
