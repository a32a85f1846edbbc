// Stand-in for Unity's UnityEngine.Input and KeyCode (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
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
