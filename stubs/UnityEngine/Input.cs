// Stand-in for the Unity engine's Time, Input, Event, KeyCode and Cursor (UnityEngine). The
// host sets the keys, buttons, axes and mouse position for each frame. Not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds the clock and input state that EngineHost advances each frame: the host presses keys,
    /// buttons and axes before Step, and Step clears the per-frame sets at its end.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        /// <summary>
        /// Settable here so the host can move the mouse; in Unity it is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        // The host's part: a key or mouse button (KeyCode.Mouse0...) goes down or up this frame,
        // and an axis holds a value for this frame.
        public static void Press(KeyCode k) { if (_held.Add(k)) _down.Add(k); }
        public static void Release(KeyCode k) { if (_held.Remove(k)) _up.Add(k); }
        public static void SetAxis(string axis, float v) { _axes[axis] = v; }
        internal static void ReleaseAll() { _held.Clear(); mousePosition = Vector3.zero; }
        internal static void EndFrame()
        {
            _down.Clear(); _up.Clear();
            _axes.Clear();
        }
        // The frame's events in OnGUI's order: each key or button that went down, then up, and the
        // Repaint, each after a Layout.
        internal static IEnumerable<Event> MakeEvents()
        {
            var events = new List<Event>();
            foreach (var k in _down) events.Add(MakeEvent(k, EventType.MouseDown, EventType.KeyDown));
            foreach (var k in _up) events.Add(MakeEvent(k, EventType.MouseUp, EventType.KeyUp));
            events.Add(new Event());
            bool shift = GetKey(KeyCode.LeftShift) || GetKey(KeyCode.RightShift);
            foreach (var e in events)
            {
                e.shift = shift;
                yield return new Event { type = EventType.Layout, shift = shift };
                yield return e;
            }
        }
        static Event MakeEvent(KeyCode k, EventType mouse, EventType key)
        {
            if (k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6) return new Event { type = mouse, button = k - KeyCode.Mouse0 };
            return new Event { type = key, keyCode = k };
        }

        public static bool GetKey(KeyCode k) { return _held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return _down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return _up.Contains(k); }
        public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
        /// <summary>
        /// An axis the host set this frame wins. Otherwise Horizontal and Vertical come only from
        /// WASD as an instant -1, 0 or 1, with no arrow keys and no smoothing as in Unity's default
        /// axes, and any other name gives 0 where Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axis)
        {
            float v;
            if (_axes.TryGetValue(axis, out v)) return v;
            if (axis == "Horizontal") return (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
            if (axis == "Vertical") return (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
            return 0;
        }
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

    public class Event
    {
        public static Event current { get; set; } = new Event();
        public EventType type { get; set; } = EventType.Repaint;
        public KeyCode keyCode { get; set; }
        public int button { get; set; }
        public bool shift { get; set; }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
    }

    public enum CursorLockMode { None, Locked }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
