using UnityEngine;

namespace Unity.Lang
{
    public static class Utils
    {
        /// <summary>
        /// Whether ads are removed (the no-ads purchase).
        /// </summary>
        public static bool isC4Mod()
        {
            return PlayerInfo.Instance.myData.isRemoveAds;
        }

        /// <summary>
        /// Opens an address: the rate, Facebook and store pages.
        /// </summary>
        public static void isC4NOP(string url)
        {
            Application.OpenURL(url);
        }
    }
}
