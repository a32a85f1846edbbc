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
    }
}
