// Stand-in for the Unity engine: the keyboard and the mouse as the host sets them. The host holds
// and releases keys with SetKey; each frame takes a snapshot, so GetKeyDown/GetKeyUp are true for
// exactly the frame where the key's state changed. Mouse buttons 0, 1, 2 are KeyCode.Mouse0..2.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> current = new HashSet<KeyCode>();
        private static HashSet<KeyCode> previous = new HashSet<KeyCode>();

        /// <summary>The pointer in screen pixels.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>The host holds (true) or releases (false) a key; frames see it from the next one on.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.held.Add(key);
            else Input.held.Remove(key);
        }

        public static bool GetKey(KeyCode key) => current.Contains(key);

        public static bool GetKeyDown(KeyCode key) => current.Contains(key) && !previous.Contains(key);

        public static bool GetKeyUp(KeyCode key) => !current.Contains(key) && previous.Contains(key);

        public static bool GetMouseButtonDown(int button) => GetKeyDown(MouseKey(button));

        public static bool GetMouseButtonUp(int button) => GetKeyUp(MouseKey(button));

        private static KeyCode MouseKey(int button) => KeyCode.Mouse0 + button;

        /// <summary>Frame step 2: this frame's key states.</summary>
        internal static void BeginFrame()
        {
            previous = current;
            current = new HashSet<KeyCode>(held);
        }

        internal static void ResetInternal()
        {
            held.Clear();
            current = new HashSet<KeyCode>();
            previous = new HashSet<KeyCode>();
            mousePosition = Vector3.zero;
        }
    }
}
