// Stand-in for the game engine: time, screen, input set by the host, camera rays, levels,
// player preferences, a blocking web request and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.FrameTime; } }
        /// <summary>
        /// Both steps are the frame time, unlike Unity, where fixedDeltaTime is a separate fixed
        /// step that is 0.02 by default.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return Engine.time; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The size and dpi are fixed here, unlike Unity, which reports the real screen or window.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 160; } }
    }

    public enum KeyCode { Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static bool mouseDown;

        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        internal static void EndFrame()
        {
            mouseDown = false;
            keysUp.Clear();
            touches = new Touch[0];
        }

        internal static void Clear()
        {
            EndFrame();
            axes.Clear();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height;
            float y = (2 * position.y / Screen.height - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Engine.loadedLevel; } }

        /// <summary>Loads the level at the end of the frame.</summary>
        public static void LoadLevel(int index) { Engine.RequestLevel(index); }
        public static void Quit() { Engine.quitRequested = true; }
        /// <summary>
        /// The address is only logged here, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    /// <summary>Preferences in memory, also saved to the file the host names.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Names the file that holds the preferences and reads it.</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3) values[parts[0]] = parts[1] == "i" ? int.Parse(parts[2]) : (object)Uri.UnescapeDataString(parts[2]);
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value; Save(); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }

        internal static void Clear() { values.Clear(); file = null; }

        static void Save()
        {
            if (file == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                lines.Add(pair.Key + "\t" + (pair.Value is int ? "i\t" + pair.Value : "s\t" + Uri.EscapeDataString((string)pair.Value)));
            File.WriteAllLines(file, lines);
        }
    }

    /// <summary>An HTTP GET made when created; it waits for the answer.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; } = "";

        /// <summary>
        /// The request finishes inside the constructor, so isDone is already true when the
        /// constructor returns, unlike Unity, where the download runs in the background and must be
        /// waited on or polled.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
            isDone = true;
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class QualitySettings
    {
        static int level = 5;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }
}
