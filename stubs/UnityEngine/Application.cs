// Stand-in for Unity's UnityEngine.Application and RuntimePlatform (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, LinuxPlayer = 13
    }

    public static class Application
    {
        public static bool quitRequested;
        public static List<string> openedURLs = new List<string>();
        public static int targetFrameRate = -1;

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "submarine-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Unity hands the URL to the system to open; here it is only printed and recorded.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
            openedURLs.Add(url);
        }

        /// <summary>
        /// Unity closes the player; this stub only sets quitRequested.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        internal static void ResetState()
        {
            quitRequested = false;
            openedURLs.Clear();
        }
    }
}
