// Stand-in for the Unity engine (not Unity's code): log, time, screen, input, device settings,
// saved preferences, assets on disk and the scene manager. The host or a test sets the device.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { LogError(e.ToString()); }
    }

    public static class Time
    {
        static Stopwatch clock = Stopwatch.StartNew();
        /// <summary>Simulated: each frame is one fixed step.</summary>
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 1/30 s, so Time.time moves by exactly that much each frame however long the
        /// frame really took; Unity measures deltaTime from the last real frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 30; } }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }

    public static class Screen
    {
        public static int width = 1080, height = 2244;
        static ScreenOrientation current = ScreenOrientation.Portrait;

        /// <summary>Turning between portrait and landscape swaps the width and height.</summary>
        public static ScreenOrientation orientation
        {
            get { return current; }
            set
            {
                if ((value >= ScreenOrientation.LandscapeLeft) != (current >= ScreenOrientation.LandscapeLeft))
                {
                    int w = width;
                    width = height;
                    height = w;
                }
                current = value;
            }
        }
    }

    public enum RuntimePlatform { LinuxPlayer = 13, Android = 11 }
    public enum UserAuthorization { WebCam = 1 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>UNITY_OFFLINE=1 means the phone has no network.</summary>
        public static NetworkReachability internetReachability
        {
            get { return Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void Quit() { Player.HasQuit = true; }
        /// <summary>
        /// Webcam permission counts as granted at once, without asking; on a phone Unity asks the
        /// user, and HasUserAuthorization follows the answer.
        /// </summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation { isDone = true }; }
        public static bool HasUserAuthorization(UserAuthorization mode) { return true; }
    }

    public static class SystemInfo
    {
        public static string deviceModel = "Stand-in";
        public static string operatingSystem = Environment.OSVersion.ToString();
    }

    /// <summary>Saved in the file named by UNITY_PREFS, so they last across launches; in memory without it.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PREFS"); } }

        internal static void Load()
        {
            values = string.IsNullOrEmpty(FilePath) || !File.Exists(FilePath)
                ? new Dictionary<string, string>()
                : JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
        }

        static void Save()
        {
            if (!string.IsNullOrEmpty(FilePath)) File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        /// <summary>
        /// A key saved with SetString that holds no integer makes int.Parse throw here; Unity keeps
        /// each key's type and returns the default instead.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return values.ContainsKey(key) ? int.Parse(values[key]) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.ContainsKey(key) ? values[key] : defaultValue; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            // The file is written on every set; Unity writes preferences to disk only on
            // PlayerPrefs.Save or when the app quits.
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }
    }

    public class TextAsset : Object
    {
        public string text;
        public override string ToString() { return text; }
    }

    /// <summary>Prefabs the host registered, or text files under the Resources folder.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            GameObject prefab = Player.LoadPrefab(path);
            if (prefab != null) return prefab;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                    return new TextAsset { name = path, text = File.ReadAllText(file) };
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public bool enabled;
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude, longitude;
    }

    /// <summary>The device location comes from UNITY_LOCATION="lat,lon"; without it the user has location off.</summary>
    public class LocationService
    {
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get; private set; }
        static string Setting { get { return Environment.GetEnvironmentVariable("UNITY_LOCATION"); } }
        public bool isEnabledByUser { get { return !string.IsNullOrEmpty(Setting); } }

        public void Start()
        {
            if (!isEnabledByUser)
            {
                status = LocationServiceStatus.Failed;
                return;
            }
            string[] parts = Setting.Split(',');
            lastData = new LocationInfo { latitude = float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture), longitude = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) };
            // The location service is Running at once, with the fixed location; Unity first
            // reports Initializing and reaches Running only once it has a fix.
            status = LocationServiceStatus.Running;
        }
    }

    /// <summary>The host sets touches, buttons and axes for a frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int mouseButtonDown = -1, mouseButtonUp = -1;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Gyroscope gyro = new Gyroscope();
        public static LocationService location = new LocationService();

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButtonDown(int button) { return mouseButtonDown == button; }
        public static bool GetMouseButtonUp(int button) { return mouseButtonUp == button; }
        public static float GetAxis(string axisName) { return axes.ContainsKey(axisName) ? axes[axisName] : 0; }
    }

    /// <summary>Java calls do nothing here.</summary>
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className) { }
        public void CallStatic(string methodName, params object[] args) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Player.LoadSceneAsync(sceneName); }
    }
}
