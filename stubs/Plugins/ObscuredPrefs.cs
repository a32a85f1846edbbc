// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): kept plainly through PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static string GetString(string key) { return PlayerPrefs.GetString(key, ""); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
