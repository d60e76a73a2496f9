// Plain stand-in for the Unity engine: Input and KeyCode (keys come from EngineHost.PressKey).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

        // No stick or keys drive an axis here, so the two default axes rest at 0.
        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal" && axisName != "Vertical")
            {
                throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
            return 0f;
        }

        internal static void Press(KeyCode key)
        {
            s_Pressed.Add(key);
        }

        // Start of a frame: keys that were down come up, keys pressed since the last frame go down.
        internal static void BeginFrame()
        {
            s_Up.Clear();
            s_Up.UnionWith(s_Down);
            s_Down.Clear();
            s_Down.UnionWith(s_Pressed);
            s_Pressed.Clear();
        }

        internal static void Clear()
        {
            s_Pressed.Clear();
            s_Down.Clear();
            s_Up.Clear();
        }
    }
}
