// Stands in for UnityEngine.Input: reads the state that UnityStandIn.Host holds (idle by default).
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        // For mouse buttons and keys: held, pressed during this frame, released during this frame.
        internal static readonly HashSet<int>[] mouse = { new HashSet<int>(), new HashSet<int>(), new HashSet<int>() };
        internal static readonly HashSet<int>[] keys = { new HashSet<int>(), new HashSet<int>(), new HashSet<int>() };

        internal static void Set(HashSet<int>[] state, int code, bool pressed)
        {
            if (pressed ? state[0].Add(code) : state[0].Remove(code)) state[pressed ? 1 : 2].Add(code);
        }

        internal static void EndFrame()
        {
            mouse[1].Clear(); mouse[2].Clear();
            keys[1].Clear(); keys[2].Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            mouse[0].Clear();
            keys[0].Clear();
        }

        public static Vector3 mousePosition => Host.MousePosition;
        public static bool GetMouseButton(int button) => mouse[0].Contains(button);
        public static bool GetMouseButtonDown(int button) => mouse[1].Contains(button);
        public static bool GetMouseButtonUp(int button) => mouse[2].Contains(button);
        public static bool GetKeyDown(KeyCode key) => keys[1].Contains((int)key);
        /// <summary>
        /// An axis the host has not set reads 0 in this stub, while Unity throws for an axis
        /// missing from its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => Host.Axes.TryGetValue(axisName, out var value) ? value : 0f;
        public static int touchCount => Host.Touches.Count;
        public static Touch GetTouch(int index) => Host.Touches[index];
    }

    public enum KeyCode
    {
        None = 0, Return = 13, C = 99, L = 108, P = 112, Q = 113, R = 114, S = 115, T = 116, Y = 121,
        KeypadEnter = 271, F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291
    }
}
