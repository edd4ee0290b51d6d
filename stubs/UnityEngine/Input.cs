// Stand-in for Unity's engine (UnityEngine): mouse-style Input fed by EngineHost's pointer.
namespace UnityEngine
{
    public static class Input
    {
        private static bool held, downQueued, upQueued, down, up;

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is ever reported; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void Press(Vector2 p) { mousePosition = p; held = downQueued = true; }
        internal static void Move(Vector2 p) { mousePosition = p; }
        internal static void Release() { if (held) { held = false; upQueued = true; } }
        internal static void Latch() { down = downQueued; up = upQueued; downQueued = upQueued = false; }
        internal static void Clear() { held = downQueued = upQueued = down = up = false; mousePosition = default; }
    }
}
