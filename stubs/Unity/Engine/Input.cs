// Stand-in for the Unity engine, written for this project: input read by the scripts. The caller
// of FrameLoop sets it (SetKey, SetMouseButton, mousePosition, touches) between frames; a key or
// button counts as pressed down in the first frame that sees it held.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldLastFrame = new HashSet<KeyCode>();
        private static readonly bool[] mouseHeld = new bool[3], mouseHeldLastFrame = new bool[3];

        /// <summary>
        /// This is a list that the caller fills directly, whereas Unity exposes touches as a
        /// read-only property returning a Touch array.
        /// </summary>
        public static readonly List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static bool mousePresent { get; set; } = true;
        public static bool touchSupported { get; set; }
        public static int touchCount => touches.Count;

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }

        public static void SetMouseButton(int button, bool down) => mouseHeld[button] = down;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldLastFrame.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldLastFrame.Contains(key);
        /// <summary>
        /// Only keyboard keys count here, since mouseHeld is not checked; Unity's anyKey is also
        /// true while a mouse button is held.
        /// </summary>
        public static bool anyKey => held.Count > 0;

        public static bool anyKeyDown
        {
            get
            {
                foreach (var key in held)
                {
                    if (!heldLastFrame.Contains(key)) return true;
                }
                for (int i = 0; i < mouseHeld.Length; i++)
                {
                    if (GetMouseButtonDown(i)) return true;
                }
                return false;
            }
        }

        public static bool GetMouseButton(int button) => mouseHeld[button];
        public static bool GetMouseButtonDown(int button) => mouseHeld[button] && !mouseHeldLastFrame[button];
        public static bool GetMouseButtonUp(int button) => !mouseHeld[button] && mouseHeldLastFrame[button];
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Called by FrameLoop at the end of each frame.</summary>
        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
            mouseHeld.CopyTo(mouseHeldLastFrame, 0);
        }

        internal static void Reset()
        {
            held.Clear();
            heldLastFrame.Clear();
            System.Array.Clear(mouseHeld, 0, 3);
            System.Array.Clear(mouseHeldLastFrame, 0, 3);
            touches.Clear();
            mousePosition = Vector3.zero;
            mousePresent = true;
            touchSupported = false;
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        Escape = 27,
        // The letter keys, which scripts also parse from text by name.
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }
}
