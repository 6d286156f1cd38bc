// Stand-in for the Unity engine: mouse button 0 and key presses, fed by the host frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32,
        A = 97,
        C = 99,
        D = 100,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public static class Input
    {
        static Vector3 s_MousePosition;
        static bool s_Held;
        static bool s_WasHeld;
        static bool s_Down;
        static bool s_Up;
        static HashSet<KeyCode> s_PressedKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_FrameKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => s_MousePosition;

        /// <summary>
        /// Only button 0 is tracked in this stub, so any other button number gives false, unlike
        /// Unity, which also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && s_Held;

        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;

        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;

        public static bool GetKeyDown(KeyCode key) => s_FrameKeys.Contains(key);

        /// <summary>Host: the mouse for the next frame; Down/Up come from the change of held.</summary>
        public static void SetMouse(Vector3 position, bool held)
        {
            s_MousePosition = position;
            s_Held = held;
        }

        /// <summary>Host: GetKeyDown(key) is true during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            s_PressedKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            s_Down = s_Held && !s_WasHeld;
            s_Up = !s_Held && s_WasHeld;
            HashSet<KeyCode> keys = s_FrameKeys;
            s_FrameKeys = s_PressedKeys;
            s_PressedKeys = keys;
            s_PressedKeys.Clear();
        }

        internal static void EndFrame()
        {
            s_WasHeld = s_Held;
            s_Down = false;
            s_Up = false;
            s_FrameKeys.Clear();
        }

        internal static void Reset()
        {
            s_MousePosition = Vector3.zero;
            s_Held = false;
            s_WasHeld = false;
            s_Down = false;
            s_Up = false;
            s_PressedKeys.Clear();
            s_FrameKeys.Clear();
        }
    }
}
