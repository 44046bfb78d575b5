// A stand-in for the Unity engine: its value types, static services (time, screen, input,
// random numbers, resources, saved prefs, log) and animation parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Lets the game's scripts and the tests run without the engine: frames advance at a fixed
    /// step, the pointer reports only a release set from outside, assets and scenes come from
    /// registries, and prefs persist to a tab-separated text file.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class SerializeField : Attribute { }

    // Frames run at a fixed 60 per second.
    public static class Time
    {
        /// <summary>
        /// This is unlike Unity, where deltaTime measures the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
    }

    // A phone's screen.
    public static class Screen
    {
        /// <summary>
        /// These are plain fields that any code can overwrite, unlike Unity, where width and height
        /// are read-only properties that report the real screen.
        /// </summary>
        public static int width = 1080, height = 1920, sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        // max is excluded; when max <= min it gives min.
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Input
    {
        internal static float? release;
        static bool up;
        public static Vector3 mousePosition;

        // The button comes up on the frame after the player's release.
        internal static void Frame()
        {
            up = release != null;
            if (up) mousePosition = new Vector3(release.Value, Screen.height / 2, 0);
            release = null;
        }

        /// <summary>
        /// Only button 0 ever reports up in this stub, unlike Unity, where the right and middle
        /// buttons report their own releases.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    // Assets registered by path; a registered prefab is taken out of the scene.
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject g) Engine.Remove(g, false);
        }

        public static Object Load(string path) { return assets.TryGetValue(path, out Object a) ? a : null; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object a = Load(path);
            return systemTypeInstance.IsInstanceOfType(a) ? a : null;
        }
    }

    // Kept in a text file, one key and its value a line: the file that PLAYERPREFS_FILE names,
    // else playerprefs.txt in the current folder.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, string>();
                if (File.Exists(Path))
                    foreach (string line in File.ReadAllLines(Path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return prefs;
            }
        }

        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static string GetString(string key) { return Prefs.TryGetValue(key, out string v) ? v : ""; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static int GetInt(string key) { int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v); return v; }
        public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key) { float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v); return v; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> p in Prefs) lines.Add(p.Key + "\t" + p.Value);
            File.WriteAllLines(Path, lines);
        }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1;
    }

    // Its clips' states, one a clip.
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public void AddClip(string name) { states.Add(new AnimationState { name = name }); }
        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // The start registers each scene's builder under its build index.
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static int active;

        public static void Register(int buildIndex, Action builder) { builders[buildIndex] = builder; }
        public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }

        // Destroys the scene's objects and builds the scene of that index anew.
        public static void LoadScene(int sceneBuildIndex)
        {
            // The load happens at once in this stub, so code after the call already sees the new
            // scene, unlike Unity, where LoadScene finishes on the next frame.
            Engine.Unload();
            active = sceneBuildIndex;
            builders[sceneBuildIndex]();
        }
    }
}
