// Stand-in for UnityEngine (Unity engine API): Input as state the host sets; edge states last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static string inputString { get; set; } = "";
        public static Vector3 acceleration { get; set; }
        public static int accelerationEventCount { get; set; }
        // The fingers down this frame, as the host sets them.
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static bool multiTouchEnabled { get; set; } = true;

        // GetMouseButtonDown/Up are true during the next frame after a change.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (held[button] == pressed) return;
            held[button] = pressed;
            if (pressed) down[button] = true;
            else up[button] = true;
        }

        /// <summary>
        /// A pressed key gives only a one-frame GetKeyDown; no held or released key state is kept,
        /// unlike Unity.
        /// </summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static Touch GetTouch(int index) => touches[index];

        internal static void EndFrame()
        {
            Array.Clear(down);
            Array.Clear(up);
            keysDown.Clear();
            inputString = "";
        }

        internal static void Clear()
        {
            EndFrame();
            Array.Clear(held);
            mousePosition = acceleration = Vector3.zero;
            accelerationEventCount = 0;
            touches = new Touch[0];
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }
}
