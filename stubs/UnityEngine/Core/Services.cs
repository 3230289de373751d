// Stand-in for Unity's engine services (Resources, Application, SceneManager, PlayerPrefs, Input, Debug, Screen,
// SystemInfo, QualitySettings, RenderSettings), written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// Assets by path: what the host or a test registered with Add.
    public static class Resources
    {
        /// <summary>
        /// Holds only what Add registered, matched by path ignoring case; unlike Unity, nothing is
        /// read from the project's Resources folders.
        /// </summary>
        static readonly Dictionary<string, List<Object>> s_Assets = new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);

        /// Driving member: registers obj under path (a GameObject becomes a prefab asset, see Engine.Prefab).
        public static void Add(string path, Object obj)
        {
            var go = obj as GameObject;
            if (go != null) Engine.Prefab(go.transform.root.gameObject);
            List<Object> l;
            if (!s_Assets.TryGetValue(path, out l)) s_Assets[path] = l = new List<Object>();
            l.Add(obj);
        }
        internal static void Clear() { s_Assets.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            List<Object> l;
            if (path == null || !s_Assets.TryGetValue(path, out l)) return null;
            foreach (var o in l) if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
            return null;
        }
        /// <summary>
        /// Load runs at once, at call time, where Unity loads over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest(Load<T>(path)); }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }

        /// What is registered under that name, else a new object of the type (kept for later calls).
        public static Object GetBuiltinResource(Type type, string path)
        {
            var o = Load(path, type);
            if (o != null) return o;
            o = (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileNameWithoutExtension(path);
            Add(path, o);
            return o;
        }
        public static T GetBuiltinResource<T>(string path) where T : Object { return (T)GetBuiltinResource(typeof(T), path); }
        /// <summary>
        /// Nothing is unloaded; the operation is created already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public static class Application
    {
        static RuntimePlatform HostPlatform()
        {
            if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
            if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
            return RuntimePlatform.LinuxPlayer;
        }
        internal static void Reset() { platform = HostPlatform(); }

        /// The player's platform: the host's by default; settable by a test (driving member).
        public static RuntimePlatform platform { get; set; } = HostPlatform();
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        public static int loadedLevel { get { return Engine.BuildScenes.IndexOf(Engine.SceneName); } }
        public static string loadedLevelName { get { return Engine.SceneName; } }
        /// <summary>
        /// The link is only recorded in Engine.OpenedURLs; no browser opens, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Engine.OpenedURLs.Add(url); }
        /// <summary>
        /// Only sets Engine.QuitRequested; unlike Unity, the program keeps running.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    /// Key-value preferences kept in memory.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Prefs = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { s_Prefs[key] = value; }
        public static void SetFloat(string key, float value) { s_Prefs[key] = value; }
        public static void SetString(string key, string value) { s_Prefs[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue = 0) { object v; return s_Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return s_Prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return s_Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return s_Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { s_Prefs.Remove(key); }
        public static void DeleteAll() { s_Prefs.Clear(); }
        /// <summary>
        /// Empty, where Unity writes the preferences to disk; values here live only as long as the
        /// process.
        /// </summary>
        public static void Save() { }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    /// Input values as the host or a test sets them (SetAxis, SetKey, SetTouches, acceleration).
    public static class Input
    {
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];

        internal static void Reset() { s_Axes.Clear(); s_Keys.Clear(); s_Touches = new Touch[0]; acceleration = Vector3.zero; }

        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }
        public static void SetKey(KeyCode key, bool down) { if (down) s_Keys.Add(key); else s_Keys.Remove(key); }
        public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

        /// <summary>
        /// An axis never set gives 0 here, while Unity throws an ArgumentException for an axis that
        /// is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }
        public static Vector3 acceleration { get; set; }
    }

    /// Log to the console; errors and exceptions are also kept in Engine.Errors.
    public static class Debug
    {
        /// False, as a release player; a test may set it (driving member).
        public static bool isDebugBuild { get; set; }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
        public static void Log(object message) { Console.WriteLine(Text(message)); }
        /// <summary>
        /// The context object is ignored; Unity uses it to highlight that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message)
        {
            Engine.Errors.Add(Text(message));
            Console.WriteLine("Error: " + Text(message));
        }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception)
        {
            Engine.Errors.Add(exception.GetType().Name + ": " + exception.Message);
            Console.WriteLine("Exception: " + exception);
        }
        // Lines drawn in the editor's scene view: nothing to draw here.
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Screen
    {
        internal static void Reset() { width = 1920; height = 1080; dpi = 96f; autorotateToLandscapeLeft = autorotateToLandscapeRight = true; }

        /// <summary>
        /// Fixed at 1920 by 1080 unless Reset runs again; Unity reports the real screen or window
        /// size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// Dots per inch (96 here); settable by a test (driving member).
        public static float dpi { get; set; } = 96f;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    /// This machine's model, a stable identifier made from its machine id, and its memory.
    public static class SystemInfo
    {
        static string s_Model, s_Id;

        public static string deviceModel
        {
            get
            {
                if (s_Model == null)
                {
                    const string dmi = "/sys/devices/virtual/dmi/id/product_name";
                    string m = File.Exists(dmi) ? File.ReadAllText(dmi).Trim() : "";
                    s_Model = m.Length > 0 ? m : Environment.MachineName;
                }
                return s_Model;
            }
        }
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id == null)
                {
                    string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    var hash = SHA1.HashData(Encoding.UTF8.GetBytes(seed));
                    s_Id = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return s_Id;
            }
        }
        /// Megabytes of memory available to the process.
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public static class QualitySettings
    {
        static int s_Level = 3;
        internal static void Reset() { s_Level = 3; shadowDistance = 40f; }

        /// <summary>
        /// Always these six names, where Unity returns the levels set up in the project.
        /// </summary>
        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int GetQualityLevel() { return s_Level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        /// <summary>
        /// applyExpensiveChanges is ignored; the index is clamped, so 9 gives 5 and -2 gives 0.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = Math.Max(0, Math.Min(names.Length - 1, index)); }
        public static float shadowDistance { get; set; } = 40f;
    }

    public static class RenderSettings
    {
        internal static void Reset() { ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); fog = false; fogColor = new Color(0.5f, 0.5f, 0.5f, 1f); fogDensity = 0.01f; }

        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    /// Scene loads happen at the end of the frame (Engine.Step); scenes hold no content here.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestScene(sceneName, mode); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.BuildScenes.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it is not in the build settings.");
                return;
            }
            Engine.RequestScene(Engine.BuildScenes[sceneBuildIndex], mode);
        }
    }
}
