// Stand-in for the Unity engine's input (a plain stand-in): keys, mouse buttons, the pointer and touches as
// the host sets them; a key or button is "down" only in the frame after the host pressed it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The members are numbered from 0 in declaration order, unlike Unity's KeyCode, whose values
    /// follow character codes (A is 97 there), so casting a key to int gives other numbers here.
    /// </summary>
    public enum KeyCode
    {
        None,
        Escape,
        Space,
        Return,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>();
        static HashSet<string> up = new HashSet<string>();
        static HashSet<string> pendingDown = new HashSet<string>();
        static HashSet<string> pendingUp = new HashSet<string>();
        static Touch[] currentTouches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static LocationService location { get; private set; } = new LocationService();

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            pendingDown.Clear();
            pendingUp.Clear();
            currentTouches = new Touch[0];
            mousePosition = Vector3.zero;
            location = new LocationService();
        }

        internal static void BeginFrame()
        {
            down = pendingDown;
            up = pendingUp;
            pendingDown = new HashSet<string>();
            pendingUp = new HashSet<string>();
        }

        static string Name(KeyCode key)
        {
            if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9)
            {
                return ((int)(key - KeyCode.Alpha0)).ToString();
            }
            return key.ToString().ToLowerInvariant();
        }

        static string Mouse(int button)
        {
            return "mouse " + button;
        }

        /// <summary>For the host: presses a key ("a", "1", "escape") or KeyCode name until Release.</summary>
        public static void Press(string key)
        {
            key = key.ToLowerInvariant();
            if (held.Add(key))
            {
                pendingDown.Add(key);
            }
        }

        public static void Press(KeyCode key)
        {
            Press(Name(key));
        }

        public static void Release(string key)
        {
            key = key.ToLowerInvariant();
            if (held.Remove(key))
            {
                pendingUp.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            Release(Name(key));
        }

        /// <summary>For the host: presses a mouse button with the pointer at a screen position.</summary>
        public static void PressMouse(int button, Vector2 position)
        {
            mousePosition = position;
            Press(Mouse(button));
        }

        public static void ReleaseMouse(int button)
        {
            Release(Mouse(button));
        }

        /// <summary>For the host: the touches on the screen from the next frame on.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            currentTouches = touches;
        }

        /// <summary>
        /// Any name is accepted, and an unknown one just reads as not held; Unity throws an
        /// ArgumentException for a key name it does not know.
        /// </summary>
        public static bool GetKey(string name)
        {
            return held.Contains(name.ToLowerInvariant());
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(Name(key));
        }

        public static bool GetKeyDown(string name)
        {
            return down.Contains(name.ToLowerInvariant());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(Name(key));
        }

        public static bool GetMouseButton(int button)
        {
            return held.Contains(Mouse(button));
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down.Contains(Mouse(button));
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up.Contains(Mouse(button));
        }

        public static int touchCount
        {
            get { return currentTouches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])currentTouches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return currentTouches[index];
        }
    }
}
