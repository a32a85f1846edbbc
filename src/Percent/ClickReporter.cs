/*
 * Reports a click from one game's cross-marketing view on another game by sending a GET request
 * from a coroutine. The response is awaited only so the request can be disposed; its body and
 * errors are not read.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

namespace Percent {
    public class ClickReporter : MonoBehaviour {

        internal void report (int sendId, int clickedGameId) {
            // The coroutine runs on this MonoBehaviour, so the object must be active for the
            // request to be sent.
            StartCoroutine(sendGETClick(sendId, clickedGameId));
        }

        private IEnumerator sendGETClick(int sendId, int clickedGameId) {

            Parameter param = new Parameter(PercentHttp.POST_REQ_CLICK);
            param.addParamater(PercentHttp.REQ_PARAM_OS, Util.getPlatform());
            param.addParamater(PercentHttp.REQ_PARAM_GAME_ID, sendId);
            param.addParamater(PercentHttp.REQ_PARAM_COUNTRY, Util.getRegion());
            param.addParamater(PercentHttp.REQ_PARAM_CLICK_GAME_ID, clickedGameId);

            WWW www = new WWW(PercentHttp.resolve(param.getURL()));
            yield return www;
            www.Dispose();
        }

    }
}
