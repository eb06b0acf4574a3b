// Stand-in for Unity's Time, Input (one finger, fed by the host), Screen, Application, Debug and
// PlayerPrefs (a key=value text file, playerprefs.txt, in the current folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// In Unity fixedTime moves in fixed-timestep steps, but here it is the same as time.
        /// </summary>
        public static float fixedTime => time;
        public static float realtimeSinceStartup { get; private set; }
        internal static int frameCount { get; private set; }

        public static float timeScale { get => scale; set => scale = value; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds * scale;
            time += deltaTime;
            // This clock moves only by the seconds the host passes in, not by wall time as in
            // Unity.
            realtimeSinceStartup += seconds;
        }

        internal static void Reset()
        {
            scale = 1;
            deltaTime = time = realtimeSinceStartup = 0;
            frameCount = 0;
        }
    }

    public enum TouchPhase { Began, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static bool wantDown, down, wasDown;
        static Vector2 point;

        /// <summary>Host: a finger goes down (or stays down) at a screen point.</summary>
        public static void Press(Vector2 screenPoint)
        {
            wantDown = true;
            point = screenPoint;
        }

        /// <summary>Host: the finger lifts.</summary>
        public static void Release() => wantDown = false;

        internal static void BeginFrame()
        {
            wasDown = down;
            down = wantDown;
        }

        internal static void Reset() => wantDown = down = wasDown = false;

        public static Vector3 mousePosition => point;

        public static bool GetMouseButton(int button) => button == 0 && down;

        public static bool GetMouseButtonDown(int button) => button == 0 && down && !wasDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && !down && wasDown;

        public static int touchCount => down || wasDown ? 1 : 0;

        public static Touch[] touches => touchCount == 0
            ? new Touch[0]
            : new[] { new Touch { position = point, phase = !down ? TouchPhase.Ended : wasDown ? TouchPhase.Stationary : TouchPhase.Began } };
    }

    public static class Screen
    {
        public static int width { get; set; } = 480;
        public static int height { get; set; } = 854;
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This is always LinuxPlayer, while Unity reports the platform it is running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        /// <summary>
        /// The body is empty, so nothing is drawn, unlike Unity's scene-view line.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, int> values;
        static string path;

        static Dictionary<string, int> Values()
        {
            if (values != null) return values;
            path = Path.GetFullPath(FileName);
            values = new Dictionary<string, int>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.LastIndexOf('=');
                    if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                }
            }
            return values;
        }

        static void Save() => File.WriteAllLines(path, values.Select(kv => kv.Key + "=" + kv.Value));

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) => Values().TryGetValue(key, out int v) ? v : defaultValue;

        /// <summary>
        /// Every SetInt rewrites the file at once, while Unity writes PlayerPrefs to disk on Save
        /// or on quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }

        /// <summary>Drops the cache, so the file is read again at next use.</summary>
        internal static void Forget() => values = null;
    }
}
