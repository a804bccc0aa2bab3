// Stand-in for UnityEngine.Input: the example and tests set the touches and keys of the next frame
// (SetTouches, PressKey, HoldKey); touches and presses last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27, UpArrow = 273, DownArrow = 274 }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static partial class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>();
        public static bool multiTouchEnabled = true;

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool GetKey(KeyCode key) { return s_Held.Contains(key) || s_Down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        public static void SetTouches(params Touch[] touches) { s_Touches = touches; }
        public static void PressKey(KeyCode key) { s_Down.Add(key); }
        public static void HoldKey(KeyCode key, bool held) { if (held) s_Held.Add(key); else s_Held.Remove(key); }

        /// <summary>
        /// Touches clear after every Step, so a held finger must be set again each frame. Unity
        /// keeps a touch in Input.touches until it ends.
        /// </summary>
        internal static void EndFrame() { s_Touches = new Touch[0]; s_Down.Clear(); }
        internal static void Reset() { EndFrame(); s_Held.Clear(); multiTouchEnabled = true; }
    }
}
