// Stand-in for the Unity engine's static services: time, input, screen, application, logging, stored
// prefs, 2D ray casts, immediate GUI, the web request and the coroutine waits. The host sets the
// input, the orientation and the network's reachability, as a device would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Escape }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public bool enabled;
        public float updateInterval;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static DeviceOrientation deviceOrientation;
        public static readonly Gyroscope gyro = new Gyroscope();
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 and writable, where Unity's read-only properties report the
        /// device's screen.
        /// </summary>
        public static int width = 1920, height = 1080;
        public static bool autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability;
        public static event Action quitting;
        /// <summary>
        /// Raises quitting and returns, and the process goes on, unlike Unity's Quit, which closes
        /// the player.
        /// </summary>
        public static void Quit() { quitting?.Invoke(); }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();
        public static void Log(object message) { if (unityLogger.logEnabled) Console.WriteLine(message); }
        public static void LogError(object message) { Log(message); }
    }

    // Kept in memory for the process.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) ? (int)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
        public static void Save() { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // The ray looks along z, so it hits the circles that hold its x and y.
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask)
        {
            // The distance argument is ignored; every collider containing the ray's x and y on a
            // masked layer is hit.
            return Engine.Enabled(Engine.Live<Collider2D>()).Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Overlaps(ray.origin, 0))
                .Select(c => new RaycastHit2D { collider = c }).ToArray();
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    // Draws nothing; the last label is kept for the host to read.
    public static class GUI
    {
        public static string lastText;
        public static GUIStyle lastStyle;
        public static void Label(Rect position, string text, GUIStyle style) { lastText = text; lastStyle = style; }
    }

    // No server is called: the request ends at once, with an error unless the device is online.
    public class WWW
    {
        public bool isDone = true;
        public float progress = 1;
        public string error;
        public WWW(string url)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable) error = "Cannot resolve destination host";
        }
        public void Dispose() { }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true, isDone;
        internal int buildIndex;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
