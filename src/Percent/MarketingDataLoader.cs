/*
 * Fetches the cross-marketing list for a game id and fills the shared static marketingDatas array
 * with five entries. Each entry gets a game id, store URL, image URL and icon URL.
 * requestMarketingData stores the id and callback, then starts the request coroutine. The callback
 * gets true after the array is filled, and false when the server reports failure or the request
 * errors. One randomly chosen entry is also written to PlayerPrefs under Badge's keys.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

using Boomlagoon.JSON;

namespace Percent {
	public class MarketingDataLoader : MonoBehaviour {
		/// <summary>
		/// Slot indices into marketingDatas: slot 0 is the main entry and slots 1 to 4 are the sub
		/// entries.
		/// </summary>
		public static readonly int DATA_MAIN = 0;
		public static readonly int DATA_SUB_FIRST = 1;
		public static readonly int DATA_SUB_SECOND = 2;
		public static readonly int DATA_SUB_THIRD = 3;
		public static readonly int DATA_SUB_FOURTH = 4;
        /// <summary>
        /// Static, so every loader instance writes to and reads from the same five slots.
        /// </summary>
        internal static MarketData[] marketingDatas = new MarketData[5];

        internal JSONObject json;

        private UnityAction<bool> onDataLoadAction;
        private int id;

		/// <summary>
		/// The id and callback are kept in fields because the coroutine reads them after it
		/// resumes. A second call before the first finishes replaces both.
		/// </summary>
		internal void requestMarketingData(int id, UnityAction<bool> onDataLoadAction) {
            this.id = id;
            this.onDataLoadAction = onDataLoadAction;

            StartCoroutine(sendGETMarketingData());
        }

        private IEnumerator sendGETMarketingData() {
            Parameter param = getRequestParameter();
            WWW www = new WWW(PercentHttp.resolve(param.getURL()));
            yield return www;

            if (!PercentHttp.isRequestError(www)) {
                json = JSONObject.Parse(www.text);
                // Only a reply whose success flag is true is copied into the array.
                if (PercentHttp.isRequestSuccess(json)) {
                    setMarketingDataFromJson();

                    if (onDataLoadAction != null) {
                        onDataLoadAction.Invoke(true);
                    }
                } else {
                    Logger.error("marketing data request result is FAIL, See request parameter is valid.");
                    if (onDataLoadAction != null) {
                        onDataLoadAction.Invoke(false);
                    }
                }            
            } else {
                Logger.error("WWW Error: " + www.error);
                Logger.error("request error");
                onDataLoadAction.Invoke(false);
            }
            www.Dispose();
        }

        private Parameter getRequestParameter() {
            Parameter parameter = new Parameter(PercentHttp.POST_REQ_GET_MARKETING_DATA);
            parameter.addParamater(PercentHttp.REQ_PARAM_OS, Util.getPlatform());
            parameter.addParamater(PercentHttp.REQ_PARAM_GAME_ID, id);
            parameter.addParamater(PercentHttp.REQ_PARAM_COUNTRY, Util.getRegion());
            return parameter;
        }

		private void setMarketingDataFromJson() {
            JSONArray data = json.GetArray(PercentHttp.RES_PARAM_DATA_LIST);
            
            for (int i = 0; i < marketingDatas.Length; i++) {
                // Reads the first five list entries in order. game_id arrives as a string and is
                // parsed with int.Parse, so a non-numeric value throws here.
                marketingDatas[i].gameId = int.Parse(data[i].Obj.GetString(PercentHttp.RES_PARAM_GAME_ID));
                marketingDatas[i].storeUrl = data[i].Obj.GetString(PercentHttp.RES_PARAM_STORE_URL);
            	// Vertical mode takes image_url and any other mode takes landscape_url, so
            	// imageUrl matches the layout in use.
            	if (CrossMarketingManager.mode.Equals(Mode.VERTICAL)) {
                	marketingDatas[i].imageUrl = data[i].Obj.GetString(PercentHttp.RES_PARAM_IMG_URL);
            	} else {
                	marketingDatas[i].imageUrl = data[i].Obj.GetString(PercentHttp.RES_PARAM_LANDSCAPE_URL);
            	}
                marketingDatas[i].iconUrl = data[i].Obj.GetString(PercentHttp.RES_PARAM_ICON_URL);
            }

            saveBadgeMarketingDataForNoInternetConnectionEnv();
        }

        private void saveBadgeMarketingDataForNoInternetConnectionEnv() {
            // The integer overload excludes the upper bound, giving an index from 0 to 4.
            int randomIdOfMarketingData = Random.Range(0, marketingDatas.Length);
            PlayerPrefs.SetInt(Badge.PREF_SAVED_GAME_ID_FOR_NO_INTERNET_CONN, marketingDatas[randomIdOfMarketingData].gameId);
            PlayerPrefs.SetString(Badge.PREF_SAVED_STORE_URL_FOR_NO_INTERNET_CONN, marketingDatas[randomIdOfMarketingData].storeUrl);
        }
	}
}
