/*
 * Starts every image load at once as its own coroutine, and each one reports into onLoad, which
 * counts successes and fails the whole batch on the first missing texture. The count, the failure
 * flag and the callback are shared by all the coroutines, and loadImageTexture resets them. The
 * game entries are read from MarketingDataLoader.marketingDatas, so that list must be filled
 * before the call.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;

using Boomlagoon.JSON;

namespace Percent {
	/// <summary>
	/// Loads the seven popup textures (head title, sub title, main game image, four sub game icons)
	/// onto ViewManager's images. Each comes from ImageManager's cache when it holds the same
	/// address, else from WWW and is then cached. onDone(true) once all seven are set, onDone(false)
	/// on the first failure.
	/// </summary>
	public class TextureLoader : MonoBehaviour {
		private ImageManager imageManager;
		private UnityAction<bool> onDone;
		private int loadedCount;
		private bool isFailed;

		internal void loadImageTexture(JSONObject json, UnityAction<bool> onDone) {
			this.onDone = onDone;
			imageManager = new ImageManager();
			loadedCount = 0;
			isFailed = false;

			ViewManager viewManager = GameObject.Find("ViewManager").GetComponent<ViewManager>();
			MarketData main = MarketingDataLoader.marketingDatas[MarketingDataLoader.DATA_MAIN];

			StartCoroutine(load(viewManager.title, ImageManager.PREF_MAIN_TITLE_URL, ImageManager.PREF_MAIN_TITLE_FILE_NAME,
				json.GetString(PercentHttp.RES_PARAM_HEAD_TITLE_IMG_URL)));
			StartCoroutine(load(viewManager.subTitle, ImageManager.PREF_SUB_TITLE_URL, ImageManager.PREF_SUB_TITLE_FILE_NAME,
				json.GetString(PercentHttp.RES_PARAM_SUB_TITLE_IMG_URL)));
			// The game id is appended to both pref names, so each game's image has its own cache
			// entry.
			StartCoroutine(load(viewManager.main, ImageManager.PREF_GAME_IMG_URL + main.gameId, ImageManager.PREF_GAME_IMG_FILE_NAME + main.gameId,
				main.imageUrl));
			for (int i = 0; i < ViewManager.VALUE_NUM_OF_SUB; i++) {
				// The sub icons come from the entries that follow VALUE_START_INDEX_OF_SUB in
				// order, one for each sub image slot.
				MarketData sub = MarketingDataLoader.marketingDatas[ViewManager.VALUE_START_INDEX_OF_SUB + i];
				StartCoroutine(load(viewManager.sub[i], ImageManager.PREF_GAME_ICON_IMG_URL + sub.gameId, ImageManager.PREF_GAME_ICON_IMG_FILE_NAME + sub.gameId,
					sub.iconUrl));
			}
		}

		private IEnumerator load(RawImage image, string prefUrlName, string prefFileName, string url) {
			Texture2D texture = null;
			if (imageManager.isCacheExist(prefUrlName, prefFileName, url)) {
				texture = imageManager.loadTextureFromCache(prefFileName);
			} else {
				WWW www = new WWW(url);
				yield return www;

				// Only a successful download is cached; on an error the texture stays null, and
				// onLoad turns that into a failure.
				if (!PercentHttp.isRequestError(www)) {
					texture = www.texture;
					imageManager.saveTexture(prefUrlName, prefFileName, texture, url);
				} else {
					Logger.error("WWW Error: " + www.error + " (" + url + ")");
				}
				www.Dispose();
			}
			onLoad(image, texture);
		}

		private void onLoad(RawImage image, Texture2D texture) {
			// Once a failure is reported, later results are ignored, so onDone(false) fires once
			// and onDone(true) never follows.
			if (isFailed) {
				return;
			}
			if (texture == null) {
				isFailed = true;
				onDone.Invoke(false);
				return;
			}

			image.texture = texture;
			loadedCount++;
			// Completion depends only on the count, so the loads may finish in any order.
			if (loadedCount == ViewManager.VALUE_NUM_OF_LOAD_TEXTURE) {
				onDone.Invoke(true);
			}
		}
	}
}
