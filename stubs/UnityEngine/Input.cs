// Stand-in for Unity's UnityEngine.Input and KeyCode (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27, A = 97
    }

    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> pressedFrame = new Dictionary<KeyCode, int>();

        // Host: the key reads as pressed down during the next frame only.
        public static void PressKey(KeyCode key) { pressedFrame[key] = Time.frameCount + 1; }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return pressedFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        internal static void ResetState() { pressedFrame.Clear(); }
    }
}
