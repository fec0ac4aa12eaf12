// Stand-in for UnityEngine (engine core): Debug, Application, Input, KeyCode, Screen, Cursor, SystemInfo, QualitySettings, PlayerPrefs and the attributes, written from the game's calls; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's platform services for a host program. Debug writes each message to standard
    /// error and passes it on to Application.logMessageReceived. Input holds the key, axis and
    /// pointer state that the host sets, and EndFrame clears the down and up presses. Screen,
    /// SystemInfo and QualitySettings answer with fixed or host-set values. Application finds its
    /// folders from environment variables or the working directory, and PlayerPrefs keeps its
    /// entries in a text file under persistentDataPath.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", null);
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null", null);
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", null);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        public static void LogException(Exception exception, Object context) => LogException(exception);

        private static void Write(LogType type, string condition, string stackTrace)
        {
            string at = type == LogType.Exception && stackTrace.Length > 0 ? " " + stackTrace.TrimStart().Split('\n')[0].Trim() : "";
            Console.Error.WriteLine("[" + type + "] " + condition.Replace("\n", " | ") + at);
            try
            {
                Application.RaiseLog(condition, stackTrace, type);
            }
            catch (Exception)
            {
                // A failing log handler must not take the game down.
            }
        }
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        // The stack trace is only worked out when someone listens.
        internal static void RaiseLog(string condition, string stackTrace, LogType type) =>
            logMessageReceived?.Invoke(condition, stackTrace ?? Environment.StackTrace, type);

        public static string dataPath
        {
            get
            {
                // The path comes from UNITY_DATA_PATH or from the nearest Assets folder above the
                // working directory, unlike a Unity player, which uses its own data folder.
                string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (!string.IsNullOrEmpty(env))
                    return env;
                for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets")))
                        return Path.Combine(d.FullName, "Assets");
                return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
        }

        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Host-settable; defaults to the language of the current UI culture.</summary>
        public static SystemLanguage systemLanguage { get; set; } = FromCulture(CultureInfo.CurrentUICulture);

        /// <summary>
        /// Only Chinese cultures are told apart, and every other culture, French or Japanese
        /// included, gives English, unlike Unity, which reports the system's language and has no
        /// setter.
        /// </summary>
        private static SystemLanguage FromCulture(CultureInfo c)
        {
            string n = c.Name;
            if (n.StartsWith("zh", StringComparison.OrdinalIgnoreCase))
                return n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            return SystemLanguage.English;
        }

        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;

        /// <summary>
        /// Only logs the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineLoop.Raise(quitting);
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32, Quote = 39,
        Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKey => held.Count > 0;
        // Unity counts a gamepad button as a key: a control of an attached InControl device going down counts too.
        public static bool anyKeyDown => down.Count > 0 || InControl.InputManager.Devices.Any(d => d.Controls.Any(c => c != null && c.WasPressed));

        // An axis the host set wins; else Horizontal/Vertical follow the arrow and WASD keys, as Unity's defaults do.
        public static float GetAxisRaw(string axisName)
        {
            if (axes.TryGetValue(axisName, out float v) && v != 0f)
                return v;
            if (axisName == "Horizontal")
                return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical")
                return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
            // An unknown axis gives 0 here, unlike Unity, which throws for an axis that is not set
            // up in the project.
            return 0f;
        }

        /// <summary>
        /// Returns the raw value, unlike Unity, which smooths GetAxis over time.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        private static float Pair(KeyCode a, KeyCode b) => held.Contains(a) || held.Contains(b) ? 1f : 0f;

        /// <summary>Host: press or release a key; GetKeyDown/GetKeyUp hold for the next frame only.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key))
                down.Add(key);
            else if (!pressed && held.Remove(key))
                up.Add(key);
        }

        /// <summary>Host: press or release mouse button 0, 1 or 2.</summary>
        public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);

        /// <summary>Host: set an axis value (e.g. "Horizontal", "Mouse ScrollWheel").</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>Host: move the pointer (screen pixels).</summary>
        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution => new Resolution { width = width, height = height };

        /// <summary>
        /// A fixed list, unlike Unity, which lists the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 }
        };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        internal static Texture2D texture;

        /// <summary>
        /// The hotspot and cursor mode are ignored; only the texture is kept.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public enum NPOTSupport
    {
        None = 0,
        Restricted = 1,
        Full = 2
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// Every value is fixed or read from .NET's Environment, unlike Unity, which queries the
        /// device.
        /// </summary>
        public static string deviceModel => "PC";
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceUniqueIdentifier => "0123456789abcdef0123456789abcdef01234567";
        public static int graphicsDeviceID => 7936;
        public static string graphicsDeviceName => "Stand-in GPU";
        public static string graphicsDeviceVendor => "Stand-in";
        public static int graphicsDeviceVendorID => 4318;
        public static string graphicsDeviceVersion => "Direct3D 11.0";
        public static int graphicsMemorySize => 8192;
        public static int graphicsPixelFillrate => -1;
        public static int graphicsShaderLevel => 50;
        public static int maxTextureSize => 16384;
        public static NPOTSupport npotSupport => NPOTSupport.Full;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => "x86_64";
        public static int supportedRenderTargetCount => 8;
        public static bool supports3DTextures => true;
        public static bool supportsAccelerometer => false;
        public static bool supportsComputeShaders => true;
        public static bool supportsGyroscope => false;
        public static bool supportsImageEffects => true;
        public static bool supportsInstancing => true;
        public static bool supportsLocationService => false;
        public static bool supportsRenderTextures => true;
        public static bool supportsRenderToCubemap => true;
        public static bool supportsShadows => true;
        public static bool supportsSparseTextures => true;
        public static int supportsStencil => 1;
        public static bool supportsVertexPrograms => true;
        public static bool supportsVibration => false;
        public static int systemMemorySize => 16384;
    }

    public sealed class QualitySettings : Object
    {
        private static int level = 3;

        public static int vSyncCount { get; set; } = 1;
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, names.Length - 1);
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        // One "key<TAB>value" line per entry, both URI-escaped.
        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    values = new Dictionary<string, string>();
                    loadedFrom = FilePath;
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                                values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                }
                return values;
            }
        }

        private static string Get(string key) => Values.TryGetValue(key, out string v) ? v : null;

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Each change rewrites the whole file at once, and every value is stored as text, so
            // SetString("k", "5") followed by GetInt("k") gives 5 here, while Unity keeps the type
            // and writes on Save or quit.
            Save();
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key) ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Values)
                lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
            File.WriteAllLines(FilePath, lines);
        }
    }

    // Inspector and editor attributes: inert here.
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    // AddComponent adds the required components first, as Unity does.
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
