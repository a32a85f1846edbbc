/*
 * Holds the server host, request paths, query keys and response field names shared by the request
 * code. Its helpers prefix a path with the host and check both a WWW result and a parsed JSON
 * reply.
 */
using Boomlagoon.JSON;
using UnityEngine;

namespace Percent {
    public class PercentHttp {

        /// <summary>
        /// Read once from the CROSS_MARKET_HOST environment variable, falling back to the built-in
        /// default when it is unset.
        /// </summary>
        internal static string HOST = System.Environment.GetEnvironmentVariable("CROSS_MARKET_HOST") ?? "https://www.crossmarket.example";
        internal static string POST_REQ_GET_MARKETING_DATA = "/get_marketing_data";
        internal static string POST_REQ_CLICK = "/post_cross_click";

        internal static string REQ_PARAM_GAME_ID = "id";
        internal static string REQ_PARAM_OS = "os";
        internal static string REQ_PARAM_COUNTRY = "country";
        internal static string REQ_PARAM_CLICK_GAME_ID = "to_id";

        internal static string RES_PARAM_RESULT = "success";
        internal static string RES_PARAM_HEAD_TITLE_IMG_URL = "headTitle";
        internal static string RES_PARAM_SUB_TITLE_IMG_URL = "subTitle";
        internal static string RES_PARAM_DATA_LIST = "marketDataList";
        internal static string RES_PARAM_GAME_ID = "game_id";
        internal static string RES_PARAM_STORE_URL = "store_url";
        internal static string RES_PARAM_IMG_URL = "image_url";
        internal static string RES_PARAM_LANDSCAPE_URL = "landscape_url";
        internal static string RES_PARAM_ICON_URL = "icon_url";

        /// <summary>
        /// Plain concatenation, so url must begin with "/" as the request paths here do.
        /// </summary>
        internal static string resolve(string url){
            return HOST + url;
        }

        /// <summary>
        /// A request counts as failed only when WWW reports a non-null error string.
        /// </summary>
        internal static bool isRequestError(WWW www){
            if (www.error == null) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Success is the boolean stored under the "success" key of the reply.
        /// </summary>
        internal static bool isRequestSuccess (JSONObject json){
            if (json.GetBoolean(RES_PARAM_RESULT)) {
                return true;
            }
            return false;
        }
    }
}
