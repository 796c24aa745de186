// Stand-in for Unity's runtime services (Unity 4.6): Time, Input and KeyCode, Application and
// AsyncOperation, PlayerPrefs (saved under StandIn.DataPath), Debug, Screen, Resources and
// TextAsset. Input reads what the host pressed through StandIn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

    public static class Time {
        internal static float s_Time, s_DeltaTime, s_TimeScale = 1f, s_FixedDeltaTime = 0.02f, s_FixedTime, s_RealTime;
        internal static int s_FrameCount;
        internal static bool s_InFixed;
        internal static void Reset() {
            s_Time = s_DeltaTime = s_FixedTime = s_RealTime = 0f; s_TimeScale = 1f; s_FixedDeltaTime = 0.02f; s_FrameCount = 0;
        }
        public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixed ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }
    }

    public enum KeyCode {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input {
        internal static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Now = new HashSet<KeyCode>(), s_Before = new HashSet<KeyCode>();
        internal static Vector3 s_MousePosition;
        internal static bool s_MouseButton;
        public static bool multiTouchEnabled = true;
        /// <summary>
        /// This is always 0 here, while Unity counts the touches on the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }

        internal static void Reset() { s_Held.Clear(); s_Now.Clear(); s_Before.Clear(); s_MousePosition = Vector3.zero; s_MouseButton = false; }
        internal static void BeginFrame() { s_Now = new HashSet<KeyCode>(s_Held); if (s_MouseButton) s_Now.Add(KeyCode.Mouse0); }
        internal static void EndFrame() { s_Before = s_Now; }

        public static bool GetKey(KeyCode key) { return s_Now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Now.Contains(key) && !s_Before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_Now.Contains(key) && s_Before.Contains(key); }
        /// <summary>
        /// Only button 0 can read true here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && GetKey(KeyCode.Mouse0); }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        /// <summary>
        /// Only these names are mapped, and an unknown name reads as never pressed, where Unity
        /// throws for an input that is not set up.
        /// </summary>
        static KeyCode[] Button(string name) {
            switch (name) {
                case "Submit": return new KeyCode[] { KeyCode.Return };
                case "Cancel": return new KeyCode[] { KeyCode.Escape };
                case "Jump": return new KeyCode[] { KeyCode.Space };
                case "Fire1": return new KeyCode[] { KeyCode.LeftControl, KeyCode.Mouse0 };
                default: return new KeyCode[0];
            }
        }
        public static bool GetButtonUp(string name) { return Button(name).Any(GetKeyUp); }
        public static float GetAxisRaw(string name) {
            if (name == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
            if (name == "Vertical") return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
            return 0f;
        }
    }

    public class AsyncOperation : YieldInstruction {
        internal float m_Progress;
        internal bool m_Done;
        internal string m_Level;
        public bool allowSceneActivation = true;
        public int priority;
        public float progress { get { return m_Progress; } }
        public bool isDone { get { return m_Done; } }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static string s_LoadedLevelName = "";
        internal static LogCallback s_Log;
        public static int targetFrameRate = -1;
        internal static void Reset() { s_LoadedLevelName = ""; targetFrameRate = -1; }

        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        /// <summary>
        /// These are fixed values here, whatever the host runs on.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name) {
            AsyncOperation op = new AsyncOperation();
            op.m_Level = name;
            Engine.s_Loads.Add(op);
            return op;
        }
        /// <summary>
        /// OpenURL and Quit only log here, so nothing opens and the program keeps running.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); }
        public static void RegisterLogCallback(LogCallback handler) { s_Log = handler; }
    }

    public static class Debug {
        static void Write(object message, LogType type) {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            // The log callback always gets an empty stack trace here.
            if (Application.s_Log != null) Application.s_Log(text, "", type);
        }
        public static void Log(object message) { Write(message, LogType.Log); }
        /// <summary>
        /// The context argument is ignored in each overload that takes one.
        /// </summary>
        public static void Log(object message, Object context) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error); }
        public static void LogException(Exception exception) {
            string[] lines = exception.ToString().Split('\n');
            // Only the first two lines of the exception text are kept.
            Write(lines[0] + (lines.Length > 1 ? "\n" + lines[1] : ""), LogType.Exception);
        }
        /// <summary>
        /// The drawing calls and Break do nothing here.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Break() { }
    }

    public static class PlayerPrefs {
        static Dictionary<string, object> s_Prefs;
        static string FilePath { get { return Path.Combine(StandIn.DataPath, "PlayerPrefs.txt"); } }
        internal static void Reset() { s_Prefs = null; }
        static Dictionary<string, object> Prefs {
            get {
                if (s_Prefs != null) return s_Prefs;
                s_Prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath)) {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
                        if (p[0] == "i") s_Prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
                        else if (p[0] == "f") s_Prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
                        else s_Prefs[key] = value;
                    }
                return s_Prefs;
            }
        }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void Save() {
            Directory.CreateDirectory(StandIn.DataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }

    public static class Screen {
        /// <summary>
        /// These are settable fields fixed at 1280 by 720, while Unity reports the real window
        /// size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public class TextAsset : Object {
        internal string m_Text;
        public string text { get { return m_Text; } }
    }

    public static class Resources {
        internal static List<Object> s_Loaded = new List<Object>();
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance) {
            // Unlike Unity, files are read from a Resources folder beside the program:
            // .physicMaterial and .mat files give bare assets, a .prefab file lists one component
            // type name a line, and any other file becomes a TextAsset.
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")) {
                string name = Path.GetFileNameWithoutExtension(file);
                Object asset;
                if (file.EndsWith(".physicMaterial")) asset = new PhysicMaterial(name);
                else if (file.EndsWith(".mat")) asset = new Material((Shader)null) { name = name };
                else if (file.EndsWith(".prefab")) {
                    GameObject go = new GameObject(true);
                    go.name = name;
                    foreach (string line in File.ReadAllLines(file))
                        if (line.Trim().Length > 0) go.AddComponent(Engine.FindType(line.Trim()));
                    asset = go;
                }
                else asset = new TextAsset { m_Text = File.ReadAllText(file), name = name };
                if (systemTypeInstance.IsInstanceOfType(asset)) { s_Loaded.Add(asset); return asset; }
            }
            return null;
        }
        // Lists the loaded assets too, as Unity does.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Object.Find(typeof(T), true).Concat(s_Loaded).OfType<T>().ToArray(); }
        /// <summary>
        /// Nothing is unloaded, and the operation comes back already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true, m_Progress = 1f }; }
    }
}
