// Part of the plain stand-in of the Unity engine: Input, the state the host sets through EngineHost (mouse, keys, axes, acceleration, touches).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<int> Buttons = new HashSet<int>(), ButtonsDown = new HashSet<int>(), ButtonsUp = new HashSet<int>();
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>(), KeysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        internal static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }

        public static bool GetMouseButton(int button) { return Buttons.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return ButtonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return ButtonsUp.Contains(button); }
        // The mouse buttons are keys too (KeyCode.Mouse0 to Mouse6), as in Unity.
        public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key) || ButtonsDown.Contains(key - KeyCode.Mouse0); }
        public static float GetAxis(string axisName) { return Axes.TryGetValue(axisName, out float v) ? v : 0f; }

        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[]) touchList.Clone();
        public static Touch GetTouch(int index) { return touchList[index]; }

        // End of frame: the Down/Up of this frame are over.
        internal static void EndFrame()
        {
            ButtonsDown.Clear();
            ButtonsUp.Clear();
            KeysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            Buttons.Clear();
            Keys.Clear();
            Axes.Clear();
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }
    }
}
