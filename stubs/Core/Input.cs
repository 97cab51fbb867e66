// Stand-in for UnityEngine.Input (Unity engine): touches and keys, fed by the host one frame at a time; the mouse follows the first touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Only a few keys, numbered from 0, unlike Unity's KeyCode, where A is 97 and Space is 32.
    /// </summary>
    public enum KeyCode { A, C, D, E, L, O, P, R, S, Z, Space, Escape, LeftShift, UpArrow, DownArrow, LeftArrow, RightArrow }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    public static class Input
    {
        public static bool simulateMouseWithTouches = true;
        static Touch[] s_Touches = new Touch[0], s_NextTouches = new Touch[0];
        static bool s_Mouse, s_WasMouse;
        static Vector3 s_MousePosition;
        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_LastKeys = new HashSet<KeyCode>(), s_NextKeys = new HashSet<KeyCode>();

        public static void SetTouch(TouchPhase phase, Vector2 position, Vector2 deltaPosition)
        {
            s_NextTouches = new[] { new Touch { phase = phase, position = position, deltaPosition = deltaPosition } };
        }

        public static void PressKey(KeyCode key) { s_NextKeys.Add(key); }

        internal static void BeginFrame()
        {
            s_Touches = s_NextTouches;
            s_NextTouches = new Touch[0];
            s_WasMouse = s_Mouse;
            s_Mouse = false;
            if (simulateMouseWithTouches && s_Touches.Length > 0)
            {
                s_Mouse = s_Touches[0].phase != TouchPhase.Ended && s_Touches[0].phase != TouchPhase.Canceled;
                s_MousePosition = s_Touches[0].position;
            }
            var k = s_LastKeys;
            s_LastKeys = s_Keys;
            s_Keys = s_NextKeys;
            s_NextKeys = k;
            s_NextKeys.Clear();
        }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Vector3 mousePosition { get { return s_MousePosition; } }
        /// <summary>
        /// Only button 0 can read as held here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Mouse && !s_WasMouse; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_Mouse && s_WasMouse; }
        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_LastKeys.Contains(key); }
    }
}
