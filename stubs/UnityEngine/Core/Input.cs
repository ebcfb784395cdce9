// Stand-in for UnityEngine's Input (no Unity here): the host simulates a frame of keys, mouse and touches; the state clears after each Engine.Step.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        static Vector3 mouse = new Vector3(0f, 0f, 0f);

        public static Vector3 mousePosition { get { return mouse; } }
        public static int touchCount { get { return touches.Count; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static Touch GetTouch(int index) { return touches[index]; }

        // ---- for the host: one frame of input, cleared after the next Engine.Step ----
        public static void SimulateKeyDown(KeyCode key) { down.Add(key); held.Add(key); }

        public static void SimulateKeyUp(KeyCode key) { up.Add(key); held.Remove(key); }

        public static void SimulateMouseMove(Vector3 position) { mouse = position; }

        public static void SimulateMouseDown(Vector3 position, int button = 0) { mouse = position; SimulateKeyDown(KeyCode.Mouse0 + button); }

        public static void SimulateMouseUp(Vector3 position, int button = 0) { mouse = position; SimulateKeyUp(KeyCode.Mouse0 + button); }

        public static void SimulateTouch(Touch touch) { touches.Add(touch); }

        internal static void EndFrame()
        {
            foreach (KeyCode k in up) held.Remove(k);
            down.Clear();
            up.Clear();
            touches.Clear();
        }

        internal static void ResetAll()
        {
            held.Clear();
            EndFrame();
            mouse = new Vector3(0f, 0f, 0f);
        }
    }
}
