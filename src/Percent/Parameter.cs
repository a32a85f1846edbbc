/*
 * Builds a request path with a query string by appending key=value pairs to a prefix.
 */
using UnityEngine;

namespace Percent {
    public class Parameter {

        private string url;
        private bool isFirstParameter = true;

        internal Parameter (string prefix) {
            url = prefix;
        }

        /// <summary>
        /// The first pair is joined with "?" and later ones with "&amp;". For example, prefix
        /// "/post_cross_click" plus os=android and id=3 gives
        /// "/post_cross_click?os=android&amp;id=3". Values are appended exactly as given.
        /// </summary>
        internal void addParamater (string key, string paramValue) {
            if (isFirstParameter) {
                url = url + "?" + key + "=" + paramValue;
                isFirstParameter = false;
            } else {
                url = url + "&" + key + "=" + paramValue;
            }
        }

        internal void addParamater (string key, int paramValue) {
            addParamater(key, paramValue.ToString());
        }

        internal string getURL () {
            return url;
        }
    }
}
