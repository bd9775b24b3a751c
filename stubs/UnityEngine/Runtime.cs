// Stand-in for the engine's Time, Application, Debug, Input, yield instructions and SceneManager,
// written from what the game calls. Time follows EngineHost's fixed frame step; Input is a device
// that presses nothing unless the host holds a key, a mouse button or an axis.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's clock, logging, input and scene loading for a host that steps frames:
    /// held keys, buttons and axes count down in EndFrame, and scene loads go to EngineHost.
    /// </summary>
    public static class Time
    {
        public const float FrameStep = 0.02f;
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        /// <summary>
        /// This is a fixed step times timeScale, unlike Unity, where deltaTime is the measured
        /// frame time.
        /// </summary>
        public static float deltaTime { get { return FrameStep * timeScale; } }
    }

    public static class Application
    {
        public static string dataPath = "data";
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        /// <summary>
        /// Always true in this stub; in Unity it follows the player's focus.
        /// </summary>
        public static bool isFocused { get { return true; } }
        public static bool quitRequested;
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// This only sets a flag and logs, while Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("Application.OpenURL " + url); }
    }

    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static Action<string> output;

        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }

        public static void LogException(Exception exception)
        {
            exceptions.Add(exception);
            Write("Exception: " + exception);
        }

        static void Write(string line)
        {
            lines.Add(line);
            output?.Invoke(line);
        }
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
        static readonly Dictionary<int, int> buttons = new Dictionary<int, int>();
        static readonly Dictionary<string, (float value, int frames)> axes = new Dictionary<string, (float, int)>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
        public static Vector3 mousePosition;

        // The host's side of the device: hold a key, a mouse button or an axis for some frames.
        public static void HoldKey(KeyCode key, int frames) { keys[key] = frames; keysDown.Add(key); }
        public static void HoldMouseButton(int button, int frames) { buttons[button] = frames; buttonsDown.Add(button); }
        public static void HoldAxis(string axis, float value, int frames) { axes[axis] = (value, frames); }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
            foreach (var k in keys.Keys.ToList()) if (--keys[k] <= 0) keys.Remove(k);
            foreach (var b in buttons.Keys.ToList()) if (--buttons[b] <= 0) { buttons.Remove(b); buttonsUp.Add(b); }
            foreach (var a in axes.Keys.ToList()) { var v = axes[a]; if (v.frames <= 1) axes.Remove(a); else axes[a] = (v.value, v.frames - 1); }
        }

        internal static void Reset() { keys.Clear(); buttons.Clear(); axes.Clear(); keysDown.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); mousePosition = Vector3.zero; }

        public static bool anyKey { get { return keys.Count > 0 || buttons.Count > 0; } }
        public static bool GetKey(KeyCode key) { return keys.ContainsKey(key); }
        public static bool GetKey(string name) { return keys.Keys.Any(k => KeyName(k) == name.Replace(" ", "").ToLowerInvariant()); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return buttons.ContainsKey(button); }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }
        /// <summary>
        /// An unknown axis gives 0 in this stub, where Unity throws an ArgumentException.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v.value : 0f; }

        static string KeyName(KeyCode k)
        {
            string n = k.ToString().ToLowerInvariant();
            return n.StartsWith("alpha") ? n.Substring(5) : n;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        internal bool finished;
        public bool isDone { get { return finished; } }
        public float progress { get { return finished ? 1f : 0.9f; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName, null); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            EngineHost.LoadScene(sceneName, op);
            return op;
        }
    }
}
