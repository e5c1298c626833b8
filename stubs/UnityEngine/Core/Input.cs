// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode (UnityEngine): only what the host injected for the current frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly List<Touch> pendingTouches = new List<Touch>();
        private static readonly List<Touch> currentTouches = new List<Touch>();
        private static readonly Dictionary<int, Vector2> lastTouchPositions = new Dictionary<int, Vector2>();
        private static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static bool pendingMouse;
        private static Vector2 pendingMousePosition;
        private static bool pendingMouseDown, pendingMouseHeld, pendingMouseUp;
        private static bool mouseDown, mouseHeld, mouseUp;
        private static Vector3 mousePositionField;

        public static bool multiTouchEnabled { get; set; } = true;

        public static int touchCount
        {
            get { return currentTouches.Count; }
        }

        public static Touch[] touches
        {
            get { return currentTouches.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            return currentTouches[index];
        }

        public static Vector3 mousePosition
        {
            get { return mousePositionField; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static bool GetKey(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        internal static void InjectTouch(Vector2 position, TouchPhase phase, int fingerId)
        {
            Touch t = new Touch();
            t.fingerId = fingerId;
            t.position = position;
            t.phase = phase;
            Vector2 last;
            if (phase != TouchPhase.Began && lastTouchPositions.TryGetValue(fingerId, out last))
            {
                t.deltaPosition = new Vector2(position.x - last.x, position.y - last.y);
            }
            lastTouchPositions[fingerId] = position;
            pendingTouches.Add(t);
        }

        internal static void InjectKey(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        internal static void InjectMouse(Vector2 position, bool down, bool held, bool up)
        {
            pendingMouse = true;
            pendingMousePosition = position;
            pendingMouseDown = down;
            pendingMouseHeld = held;
            pendingMouseUp = up;
        }

        internal static void BeginFrame()
        {
            currentTouches.Clear();
            foreach (Touch t in pendingTouches)
            {
                if (multiTouchEnabled || currentTouches.Count == 0)
                {
                    currentTouches.Add(t);
                }
            }
            pendingTouches.Clear();
            keysUp = keysDown;
            keysDown = new HashSet<KeyCode>(pendingKeys);
            pendingKeys.Clear();
            if (pendingMouse)
            {
                mousePositionField = new Vector3(pendingMousePosition.x, pendingMousePosition.y, 0f);
                mouseDown = pendingMouseDown;
                mouseHeld = pendingMouseHeld;
                mouseUp = pendingMouseUp;
                pendingMouse = false;
            }
        }

        internal static void EndFrame()
        {
            currentTouches.Clear();
            mouseDown = false;
            mouseHeld = false;
            mouseUp = false;
        }

        internal static void ResetState()
        {
            pendingTouches.Clear();
            currentTouches.Clear();
            lastTouchPositions.Clear();
            pendingKeys.Clear();
            keysDown = new HashSet<KeyCode>();
            keysUp = new HashSet<KeyCode>();
            pendingMouse = false;
            mouseDown = mouseHeld = mouseUp = false;
            mousePositionField = new Vector3(0f, 0f, 0f);
            multiTouchEnabled = true;
        }
    }
}
