/*
 * Supplies the platform and region sent with every request; the platform is always "android".
 */
using UnityEngine;
using Percent;

namespace Percent {
    public class Util {

        internal static string getPlatform () {
            return "android";
        }

        internal static string getRegion () {
            return PreciseLocale.GetRegion();
        }
    }
}
