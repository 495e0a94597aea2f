// Stand-in for the UnityEngine player services the scripts call: Application, Screen, Input,
// PlayerPrefs, Time, Debug, Handheld, WWW, the Android bridge, coroutine yields and attributes. Device
// values (touches, keys, acceleration, orientation) are what the host's part sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { English = 10, Russian = 30, Unknown = 42 }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Russian;
        public static string productName => "Banknotes";
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/');
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        // PERSISTENT_DATA_PATH lets the host's part give each run its own folder.
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), productName);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>
        /// This records the URL and opens nothing, unlike Unity, which hands it to the browser or a
        /// matching app.
        /// </summary>
        public static void OpenURL(string url) => OpenedUrls.Add(url);
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// Width and height stay as set when the orientation changes, while Unity swaps them when
        /// the screen turns between portrait and landscape.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 420;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        // Setting AutoRotation lets the screen follow the device (Input.deviceOrientation) where the
        // autorotateTo flags allow; reading gives the orientation the screen has.
        static ScreenOrientation _orientation = ScreenOrientation.Portrait;
        static bool _auto;
        public static ScreenOrientation orientation
        {
            get
            {
                if (_auto)
                    switch (Input.deviceOrientation)
                    {
                        case DeviceOrientation.Portrait when autorotateToPortrait: _orientation = ScreenOrientation.Portrait; break;
                        case DeviceOrientation.PortraitUpsideDown when autorotateToPortraitUpsideDown: _orientation = ScreenOrientation.PortraitUpsideDown; break;
                        case DeviceOrientation.LandscapeLeft when autorotateToLandscapeLeft: _orientation = ScreenOrientation.LandscapeLeft; break;
                        case DeviceOrientation.LandscapeRight when autorotateToLandscapeRight: _orientation = ScreenOrientation.LandscapeRight; break;
                    }
                return _orientation;
            }
            set { _auto = value == ScreenOrientation.AutoRotation; if (!_auto) _orientation = value; }
        }
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public static class Input
    {
        // What the host's part sets for the current frame.
        public static readonly List<Touch> Touches = new List<Touch>();
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        public static readonly HashSet<int> MouseButtonsDown = new HashSet<int>();
        public static readonly HashSet<int> MouseButtonsUp = new HashSet<int>();
        public static Vector3 acceleration { get; set; }
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;
        public static Vector3 mousePosition { get; set; }

        public static int touchCount => Touches.Count;
        public static Touch[] touches => Touches.ToArray();
        public static Touch GetTouch(int index) => Touches[index];
        /// <summary>
        /// KeysDown is never cleared here, so a key stays down until the host's part removes it,
        /// and the mouse-button sets work the same way. Unity's GetKeyDown is true only in the
        /// frame of the press.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => MouseButtonsDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => MouseButtonsUp.Contains(button);
    }

    // A real key/value store kept in a file under persistentDataPath, so a choice lasts across starts.
    public static class PlayerPrefs
    {
        static string _loadedFrom;
        static Dictionary<string, string> _values = new Dictionary<string, string>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                var file = FilePath;
                if (_loadedFrom != file)
                {
                    _loadedFrom = file;
                    _values = File.Exists(file)
                        ? File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 2)
                            .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        /// <summary>
        /// Each change is written to the file at once, while Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        /// <summary>
        /// Values are kept as text, so a key set with SetInt reads back through GetFloat (3 gives
        /// 3f). Unity returns the default for a key stored as another type.
        /// </summary>
        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
    }

    public static class Time
    {
        /// <summary>
        /// This is a fixed step of 1/30 s (about 0.0333) unless the host's part sets another, while
        /// Unity measures each frame.
        /// </summary>
        public static float deltaTime { get; set; } = 1 / 30f;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Diagnostics.Trace.WriteLine(message);
        /// <summary>
        /// Errors go to the same trace output as plain logs, with no error marking.
        /// </summary>
        public static void LogError(object message) => Log(message);
    }

    public static class Handheld
    {
        public static int VibrateCount { get; private set; }
        public static void Vibrate() => VibrateCount++;
    }

    // Reads a local path (or file:// URL) synchronously.
    public class WWW : IDisposable
    {
        /// <summary>
        /// Only local files are read. An http URL is taken as a path, fails File.Exists and gives
        /// empty bytes with an error, unlike Unity, which downloads it.
        /// </summary>
        public WWW(string url)
        {
            var path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else { bytes = new byte[0]; error = "File not found: " + path; }
        }
        public byte[] bytes { get; }
        public string error { get; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public bool isDone => true;
        public void Dispose() { }
    }

    public class YieldInstruction { }
    /// <summary>
    /// The seconds are ignored, while Unity resumes the coroutine only after that much scaled time.
    /// </summary>
    public class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) { } }
    public class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// This is always done at once. Unity's load stays undone at 0.9 progress while
        /// allowSceneActivation is false.
        /// </summary>
        public bool isDone => true;
        public float progress => allowSceneActivation ? 1 : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
    }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute { public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType t = RuntimeInitializeLoadType.AfterSceneLoad) { } }
    public class ExecuteInEditModeAttribute : Attribute { }
    public class RequireComponentAttribute : Attribute { public RequireComponentAttribute(Type t) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    // The Android bridge: no device is here, so every call answers with an empty object or zero.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string method, params object[] args) { }
        public T Call<T>(string method, params object[] args) => Empty<T>();
        public T Get<T>(string field) => Empty<T>();
        public void CallStatic(string method, params object[] args) { }
        public T CallStatic<T>(string method, params object[] args) => Empty<T>();
        public T GetStatic<T>(string field) => Empty<T>();
        public void Dispose() { }
        static T Empty<T>() => typeof(T) == typeof(string) ? (T)(object)"" :
            typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject("") : default;
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
    public delegate void AndroidJavaRunnable();
    public static class AndroidJNI
    {
        public static IntPtr FindClass(string name) => IntPtr.Zero;
        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) => IntPtr.Zero;
        public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID) => 0;
    }
}
