// Stand-in for Unity's runtime services: Time, Input, Application, Screen, QualitySettings, Debug, the
// inspector attributes, and PlayerPrefs, the saved-value store kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Time
    {
        static float frameDelta;
        internal static bool inFixedStep;
        public static float time { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime => frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            time = 0; frameDelta = 0; fixedDeltaTime = 0.02f; inFixedStep = false;
        }

        internal static void Advance(float dt)
        {
            frameDelta = dt;
            time += dt;
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>Input as the player sets it for each frame: one pointer (mouse button 0) and keys. Down and Up are
    /// true on the frame of the change only.</summary>
    public static class Input
    {
        static bool held, heldBefore, nextHeld;
        static Vector3 nextPosition;
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; }
        /// <summary>
        /// A held pointer shows up as one touch, whereas Unity does not report mouse presses
        /// through Input.touches.
        /// </summary>
        public static Touch[] touches => held ? new[] { new Touch { position = mousePosition } } : new Touch[0];

        /// <summary>
        /// Only button 0 is ever held; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !heldBefore;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && heldBefore;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>The pointer for the next frame, in screen pixels from the bottom-left corner.</summary>
        public static void SetPointer(Vector2 screenPosition, bool pressed)
        {
            nextPosition = screenPosition;
            nextHeld = pressed;
        }

        /// <summary>A key pressed down on the next frame.</summary>
        public static void PressKey(KeyCode key) => nextKeys.Add(key);

        internal static void BeginFrame()
        {
            heldBefore = held;
            held = nextHeld;
            mousePosition = nextPosition;
            keysDown.Clear();
            keysDown.UnionWith(nextKeys);
            nextKeys.Clear();
        }

        internal static void Reset()
        {
            held = heldBefore = nextHeld = false;
            nextPosition = Vector3.zero;
            mousePosition = Vector3.zero;
            nextKeys.Clear();
            keysDown.Clear();
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        internal static bool quitRequested;
        /// <summary>Every address OpenURL was given, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        public static string identifier => "com.example.digging";
        public static string version => "1.0";
        /// <summary>
        /// Platform and reachability are fixed values whatever the machine, unlike Unity, which
        /// reports the real ones.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static void OpenURL(string url) => OpenedURLs.Add(url);
        public static void Quit() => quitRequested = true;

        internal static void Reset()
        {
            quitRequested = false;
            OpenedURLs.Clear();
            targetFrameRate = -1;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1080 by 1920 here, and Camera.aspect follows it; Unity reports
        /// the real display size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Debug
    {
        /// <summary>Where log lines go: nowhere unless the host points them somewhere. Exceptions always go to
        /// standard error.</summary>
        public static TextWriter Output = TextWriter.Null;
        public static void Log(object message) => Output.WriteLine(message);
        public static void LogException(Exception e, Object context = null) =>
            Console.Error.WriteLine($"Exception in {context?.GetType().Name}: {e}");
    }

    /// <summary>The saved-value store, one "key=value" line per key, in the file that <see cref="Path"/> names
    /// (the player sets it from GAME_SAVE_FILE).</summary>
    public static class PlayerPrefs
    {
        public static string Path = "game-save.txt";
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static bool dirty;

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        /// <summary>
        /// GetLong and SetLong have no counterpart in Unity's PlayerPrefs, which stores only int,
        /// float and string values.
        /// </summary>
        public static long GetLong(string key, long defaultValue = 0) => values.TryGetValue(key, out string v) && long.TryParse(v, out long l) ? l : defaultValue;
        public static void SetString(string key, string value) { values[key] = value; dirty = true; }
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static void SetLong(string key, long value) => SetString(key, value.ToString());

        public static void Load()
        {
            values = new Dictionary<string, string>();
            dirty = false;
            if (!File.Exists(Path)) return;
            foreach (string line in File.ReadAllLines(Path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
        }

        public static void Save()
        {
            File.WriteAllLines(Path, values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value));
            dirty = false;
        }

        /// <summary>Writes the values if any changed since the last write.</summary>
        public static void FlushIfDirty() { if (dirty) Save(); }
    }
}
