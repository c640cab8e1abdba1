// Stand-in for Unity's Input, KeyCode, Touch and TouchPhase (the engine is not rebuilt here). There is no keyboard or mouse:
// the player stand-in and the tests drive it with the host hooks below. What they do between two frames is queued and shown
// to the scripts at the start of the next frame (Runtime.BeforeUpdate), so a key's Down and Up each last exactly one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        enum Kind { Press, Release, Move, Scroll }

        static readonly List<(Kind kind, KeyCode key, Vector3 at, float amount)> queued = new List<(Kind, KeyCode, Vector3, float)>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static Vector3 position, lastPosition, mouseDelta;
        static float scroll;

        static Input()
        {
            Runtime.BeforeUpdate += NextFrame;
            Runtime.Reset_ += Clear;
        }

        static void Clear()
        {
            queued.Clear(); held.Clear(); down.Clear(); up.Clear();
            position = lastPosition = mouseDelta = Vector3.zero;
            scroll = 0;
        }

        // Takes the events queued since the last frame; a key that already changed in this frame keeps its later events,
        // and everything after them, for the next frame.
        static void NextFrame()
        {
            down.Clear(); up.Clear();
            scroll = 0;
            int i = 0;
            for (; i < queued.Count; i++)
            {
                var e = queued[i];
                if (e.kind == Kind.Move) position = e.at;
                else if (e.kind == Kind.Scroll) scroll += e.amount;
                else if (down.Contains(e.key) || up.Contains(e.key)) break;
                else if (e.kind == Kind.Press && held.Add(e.key)) down.Add(e.key);
                else if (e.kind == Kind.Release && held.Remove(e.key)) up.Add(e.key);
            }
            queued.RemoveRange(0, i);
            mouseDelta = position - lastPosition;
            lastPosition = position;
        }

        #region Host hooks (stand-in only: the player stand-in and the tests call these; they take effect at the next frame)
        public static void SetMousePosition(Vector3 screenPosition) { queued.Add((Kind.Move, KeyCode.None, screenPosition, 0)); }
        public static void PressMouse(int button) { PressKey(KeyCode.Mouse0 + button); }
        public static void ReleaseMouse(int button) { ReleaseKey(KeyCode.Mouse0 + button); }
        public static void PressKey(KeyCode key) { queued.Add((Kind.Press, key, default, 0)); }
        public static void ReleaseKey(KeyCode key) { queued.Add((Kind.Release, key, default, 0)); }
        // Turns the mouse wheel by the given notches (positive is away from the user).
        public static void Scroll(float notches) { queued.Add((Kind.Scroll, KeyCode.None, default, notches)); }
        #endregion

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyOf(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyOf(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyOf(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static Vector3 mousePosition { get { return position; } }
        public static Vector2 mouseScrollDelta { get { return new Vector2(0, scroll); } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

        // Unity's default Input Manager axes: the mouse axes are the movement (pixels) or wheel notches times 0.1;
        // Horizontal and Vertical are -1, 0 or 1 from the arrow and WASD keys (without Unity's smoothing).
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return mouseDelta.x * 0.1f;
                case "Mouse Y": return mouseDelta.y * 0.1f;
                case "Mouse ScrollWheel": return scroll * 0.1f;
                case "Horizontal": return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }
        static float Pair(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

        static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>
        {
            ["backspace"] = KeyCode.Backspace, ["tab"] = KeyCode.Tab, ["return"] = KeyCode.Return, ["enter"] = KeyCode.KeypadEnter,
            ["escape"] = KeyCode.Escape, ["space"] = KeyCode.Space, ["delete"] = KeyCode.Delete, ["up"] = KeyCode.UpArrow,
            ["down"] = KeyCode.DownArrow, ["right"] = KeyCode.RightArrow, ["left"] = KeyCode.LeftArrow, ["insert"] = KeyCode.Insert,
            ["home"] = KeyCode.Home, ["end"] = KeyCode.End, ["page up"] = KeyCode.PageUp, ["page down"] = KeyCode.PageDown,
            ["left shift"] = KeyCode.LeftShift, ["right shift"] = KeyCode.RightShift, ["left ctrl"] = KeyCode.LeftControl,
            ["right ctrl"] = KeyCode.RightControl, ["left alt"] = KeyCode.LeftAlt, ["right alt"] = KeyCode.RightAlt,
        };
        /// <summary>
        /// Only the names in the table, single letters, single digits, "f1" to "f15" and "mouse N"
        /// are known in this stub; other names that Unity accepts, such as keypad keys written
        /// "[1]" or "caps lock", throw the unknown-key ArgumentException here.
        /// </summary>
        static KeyCode KeyOf(string name)
        {
            if (names.TryGetValue(name, out KeyCode k)) return k;
            if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return KeyCode.A + (name[0] - 'a');
            if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
            if (name.Length >= 2 && name[0] == 'f' && int.TryParse(name.Substring(1), out int f) && f >= 1 && f <= 15) return KeyCode.F1 + (f - 1);
            if (name.StartsWith("mouse ") && int.TryParse(name.Substring(6), out int m)) return KeyCode.Mouse0 + m;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }

    /// <summary>
    /// A subset of Unity's KeyCode members with Unity's numbers; the code relies on the runs being
    /// consecutive, as in KeyCode.A + n, KeyCode.Alpha0 + n, KeyCode.F1 + n and KeyCode.Mouse0 +
    /// button.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }
}
