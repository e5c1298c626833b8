// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode (UnityEngine): only what the host injected for the current frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Escape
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

        public static bool multiTouchEnabled { get; set; } = true;

        public static int touchCount
        {
            get { return currentTouches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return currentTouches[index];
        }

        // There is no mouse: the host only injects touches and keys.
        public static Vector3 mousePosition
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        internal static void InjectTouch(Vector2 position, TouchPhase phase, int fingerId)
        {
            Touch t = new Touch();
            t.fingerId = fingerId;
            t.position = position;
            t.phase = phase;
            Vector2 last;
            // The delta is measured from this finger's previously injected position, so two moves
            // injected before one BeginFrame each carry part of the movement and both appear as
            // separate touches; Unity reports one touch per finger per frame, with the whole
            // movement since the last frame.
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
            keysDown = new HashSet<KeyCode>(pendingKeys);
            pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            currentTouches.Clear();
        }

        internal static void ResetState()
        {
            pendingTouches.Clear();
            currentTouches.Clear();
            lastTouchPositions.Clear();
            pendingKeys.Clear();
            keysDown = new HashSet<KeyCode>();
            multiTouchEnabled = true;
        }
    }
}
