// Stand-in for the Unity engine's runtime services (Time, Screen, Input, Application, PlayerPrefs,
// Debug): simulated time, screen and input that the host or a test sets, scene loading through
// Engine, and PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        // The frame's time whatever timeScale is; the UI's tweens run on it.
        public static float unscaledDeltaTime { get; private set; }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = unscaledDeltaTime = 0; timeScale = 1f; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800x480 unless the host or a test sets them; in Unity these are read-only
        /// properties that report the real display.
        /// </summary>
        public static int width = 800, height = 480;
        public static bool showCursor;
    }

    public enum KeyCode { Escape, O, P, K, L }
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    // Keys and touches are what the host or a test puts there (Press, SetTouch, Release).
    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();
        public static Vector3 mousePosition;

        /// <summary>
        /// A key counts only in the frame after Press, because EndFrame clears the set; Unity's
        /// GetKey stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
        /// <summary>
        /// Reads the same set as GetKey; in Unity, GetKeyDown is true only in the frame the key
        /// went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static Touch[] touches { get { return touchList.ToArray(); } }

        // Held down for the next frame.
        public static void Press(KeyCode key) { pressed.Add(key); }
        // A finger put on the screen there, or moved there.
        public static void SetTouch(int finger, float x, float y)
        {
            int i = touchList.FindIndex(t => t.fingerId == finger);
            Touch touch = new Touch { fingerId = finger, position = new Vector2(x, y), phase = i < 0 ? TouchPhase.Began : TouchPhase.Moved };
            if (i < 0) touchList.Add(touch); else touchList[i] = touch;
        }
        public static void Release(int finger)
        {
            int i = touchList.FindIndex(t => t.fingerId == finger);
            if (i < 0) return;
            Touch touch = touchList[i];
            touch.phase = TouchPhase.Ended;
            touchList[i] = touch;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch touch = touchList[i];
                touch.phase = TouchPhase.Stationary;
                touchList[i] = touch;
            }
        }
        internal static void Reset() { pressed.Clear(); touchList.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Application
    {
        public static void LoadLevel(int index) { Engine.LoadScene(index); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadAsync(index); }
        public static void Quit() { Engine.quit = true; }
    }

    public class AsyncOperation
    {
        internal int level;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Unlike Unity's, this also records the message in Engine.errors, which the tests expect
        /// to stay empty.
        /// </summary>
        public static void LogError(object message)
        {
            Engine.errors.Add(message.ToString());
            Console.WriteLine("Error: " + message);
        }
    }

    // Kept in a file, one "key<TAB>value" a line.
    public static class PlayerPrefs
    {
        static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "TankGame", "PlayerPrefs.txt");
        static Dictionary<string, string> values;
        static bool dirty;

        internal static void Use(string path)
        {
            file = path;
            values = null;
            dirty = false;
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            dirty = true;
        }

        // Written at the end of the frame that changed it.
        internal static void Save()
        {
            if (!dirty) return;
            dirty = false;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(file, lines);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string s;
            int v;
            return Values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue)
        {
            string s;
            float v;
            return Values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static string GetString(string key, string defaultValue)
        {
            string s;
            return Values.TryGetValue(key, out s) ? s : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
    }
}
