// Stand-in for Unity's Time, Screen and Input, fed by the Host (not Unity's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Fixed at 30 frames a second: frame 60 gives time 2, where Unity measures real time.
        /// </summary>
        public static float deltaTime { get { return 1f / 30f; } }
        public static float time { get { return frameCount / 30f; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed; Unity reports the real screen.
        /// </summary>
        public static int width { get { return 600; } }
        public static int height { get { return 960; } }
    }

    public static class Input
    {
        internal static Vector3 position;
        internal static bool held, down, up, nextDown, nextUp;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return position; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        // What the host fed since the last frame holds for this frame.
        internal static void NextFrame()
        {
            down = nextDown;
            up = nextUp;
            nextDown = nextUp = false;
            keys = nextKeys;
            nextKeys = new HashSet<KeyCode>();
        }
    }
}
