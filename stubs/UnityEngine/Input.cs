// Stand-in for the Unity engine (UnityEngine): keyboard and mouse input fed by Engine.PressKey / Input.mousePosition.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();

        // Stand-in: settable here since there is no real mouse.
        public static Vector3 mousePosition { get; set; }

        // True during the one frame after Engine.PressKey(key).
        public static bool GetKeyDown(KeyCode key) => downThisFrame.Contains(key);

        internal static void Press(KeyCode key) => pressed.Add(key);

        // Called at the start of every frame: keys pressed since the last frame go down now.
        internal static void BeginFrame()
        {
            downThisFrame.Clear();
            downThisFrame.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            pressed.Clear();
            downThisFrame.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
