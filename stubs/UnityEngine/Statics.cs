// Engine stand-in: scenes, time, input, screen, application, logging and the other engine-wide statics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public class Scene
    {
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal Scene(string name, int index) { this.name = name; buildIndex = index; }
        public string name { get; }
        public int buildIndex { get; }
        public GameObject[] GetRootGameObjects() { return roots.Where(r => !r.destroyed).ToArray(); }
    }

    public static class SceneManager
    {
        internal static readonly List<Scene> loaded = new List<Scene>();
        static readonly List<KeyValuePair<string, Action>> registered = new List<KeyValuePair<string, Action>>();
        static string pending;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        internal static void Reset()
        {
            loaded.Clear(); registered.Clear(); pending = null;
            sceneLoaded = null; activeSceneChanged = null;
            loaded.Add(new Scene("", 0));
        }
        /// <summary>Stand-in only: registers the code that builds a scene's objects (scenes are not written).
        /// The build index is the order of registration.</summary>
        public static void Register(string name, Action build) { registered.Add(new KeyValuePair<string, Action>(name, build)); }

        public static Scene GetActiveScene() { if (loaded.Count == 0) loaded.Add(new Scene("", 0)); return loaded[loaded.Count - 1]; }
        public static void LoadScene(string name) { pending = name; }
        public static void LoadScene(int index) { pending = registered[index].Key; }
        /// <summary>
        /// The mode is ignored in this stub: every load goes through Load, which destroys all
        /// loaded scenes and reports LoadSceneMode.Single, unlike Unity, where Additive keeps the
        /// current scenes loaded.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode) { pending = name; }

        internal static void ProcessPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Load(name);
        }
        /// <summary>Loads a scene now: destroys what is not DontDestroyOnLoad, makes a new active scene, builds it
        /// and fires the scene events.</summary>
        public static void Load(string name)
        {
            int index = registered.FindIndex(r => r.Key == name);
            var old = GetActiveScene();
            foreach (var s in loaded.ToList())
            {
                foreach (var r in s.roots.ToList()) Engine.DestroyNow(r);
                loaded.Remove(s);
            }
            var scene = new Scene(name, index);
            loaded.Add(scene);
            Time.timeSinceLevelLoadStart = Time.time;
            Engine.loading = true;
            if (index >= 0) Engine.Guard(registered[index].Value);
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            Engine.Loaded();
            Engine.Guard(() => sceneLoaded?.Invoke(scene, LoadSceneMode.Single));
            Engine.Guard(() => activeSceneChanged?.Invoke(old, scene));
        }
    }
}

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        internal static float timeSinceLevelLoadStart;
        internal static void Reset() { time = unscaledTime = deltaTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; timeSinceLevelLoadStart = 0; }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
            frameCount++;
        }
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        /// <summary>Keys by their input-manager name ("right", "space", "a", "1").</summary>
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyOf(name)); }
        public static bool GetKey(string name) { return GetKey(KeyOf(name)); }
        /// <summary>Stand-in only: a key by its input-manager name.</summary>
        public static KeyCode KeyOf(string n)
        {
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
            if (n == "enter") n = "return";
            return (KeyCode)Enum.Parse(typeof(KeyCode), n.Replace(" ", ""), true);
        }
        public static bool GetMouseButtonDown(int b) { return buttonsDown.Contains(b); }

        /// <summary>Stand-in only: presses (or releases) a key; the Down/Up state lasts the next frame.</summary>
        public static void SetKey(KeyCode k, bool pressed)
        {
            if (pressed && held.Add(k)) down.Add(k);
            if (!pressed && held.Remove(k)) up.Add(k);
        }
        /// <summary>Stand-in only: a key pressed and released in one frame (down in the next frame).</summary>
        public static void Press(KeyCode k) { down.Add(k); held.Add(k); up.Add(k); pressOnly.Add(k); }
        static readonly HashSet<KeyCode> pressOnly = new HashSet<KeyCode>();
        internal static void EndFrame()
        {
            foreach (var k in pressOnly) held.Remove(k);
            pressOnly.Clear(); down.Clear(); up.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
        }
        internal static void Reset() { held.Clear(); EndFrame(); buttons.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public enum CursorMode { Auto, ForceSoftware }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static Texture2D texture { get; private set; }
        public static void SetCursor(Texture2D t, Vector2 hotspot, CursorMode mode) { texture = t; }
    }

    public static class Application
    {
        static string data;
        /// <summary>Settable by the start and the tests (Unity's Assets/ folder in the editor).</summary>
        public static string dataPath { get { return data ?? Path.Combine(Environment.CurrentDirectory, "src"); } set { data = value; } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath { get { return dataPath + "/../saves"; } }
        /// <summary>
        /// Always true in this stub, unlike Unity, which gives false in the editor outside Play
        /// mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// A fixed value in this stub, unlike Unity, which returns the version set in the project's
        /// player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        /// <summary>Set once Quit has run; the start program ends then.</summary>
        public static bool quitting { get; private set; }
        public static void Quit()
        {
            if (quitting) return;
            quitting = true;
            foreach (var c in Engine.AllObjects(false).SelectMany(g => g.components).ToList()) Engine.Call(c, "OnApplicationQuit");
        }
        internal static void Reset() { quitting = false; }
        /// <summary>
        /// Only logs the address in this stub, unlike Unity, which opens it with the system's
        /// default handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Debug
    {
        /// <summary>Stand-in only: every message logged, for the tests.</summary>
        public static readonly List<string> messages = new List<string>();
        public static bool echo = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
        static void Write(string kind, object m)
        {
            string s = kind + (m == null ? "Null" : m.ToString());
            lock (messages) messages.Add(s);
            if (echo) Console.Error.WriteLine(s);
        }
        public static void Log(object m) { Write("", m); }
        public static void Log(object m, Object context) { Write("", m); }
        public static void LogWarning(object m) { Write("Warning: ", m); }
        public static void LogWarning(object m, Object context) { Write("Warning: ", m); }
        public static void LogError(object m) { Write("Error: ", m); }
        public static void LogError(object m, Object context) { Write("Error: ", m); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the ray in the Scene view, and in
        /// the Game view when gizmos are on.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color c = default(Color), float duration = 0, bool depthTest = true) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default(Color), float duration = 0) { }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string processorType
        {
            get
            {
                try { return File.ReadLines("/proc/cpuinfo").First(l => l.StartsWith("model name")).Split(':')[1].Trim(); }
                catch (Exception) { return "unknown"; }
            }
        }
        /// <summary>
        /// Fixed values in this stub, unlike Unity, which reports the graphics device actually in
        /// use.
        /// </summary>
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static Rendering.GraphicsDeviceType graphicsDeviceType { get { return Rendering.GraphicsDeviceType.Null; } }
        public static int systemMemorySize
        {
            get
            {
                try { return (int)(long.Parse(File.ReadLines("/proc/meminfo").First().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) / 1024); }
                catch (Exception) { return 0; }
            }
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.AllObjects(true).SelectMany(g => new Object[] { g }.Concat(g.components)).OfType<T>().ToArray();
        }
        /// <summary>
        /// Always null in this stub, unlike Unity, which loads the asset at that path from a
        /// Resources folder.
        /// </summary>
        public static T Load<T>(string path) where T : Object { return null; }
        public static Object Load(string path) { return null; }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Null = 4, OpenGLCore = 17, Vulkan = 21 }
}

namespace UnityEngine.Animations
{
    [System.Flags] public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}
