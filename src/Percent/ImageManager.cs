/*
 * Caches downloaded textures as PNG files under the app's persistent data folder. For each
 * PlayerPrefs key pair, it records the URL each image came from and the file name it was saved as.
 * A cache hit needs both the stored URL to equal the requested one and the named file to exist.
 * Game images use the key prefixes with the game id appended. Loading reads a PNG back into a new
 * texture and returns null when nothing usable is found.
 */
using System;
using System.IO;

using UnityEngine;

namespace Percent {
	public class ImageManager {
		internal static readonly string PREF_MAIN_TITLE_URL = "percentMainTitleImgUrl";
        internal static readonly string PREF_MAIN_TITLE_FILE_NAME = "percentMainTitleImgFileName";
		internal static readonly string PREF_SUB_TITLE_URL = "percentSubTitleImgUrl";
        internal static readonly string PREF_SUB_TITLE_FILE_NAME = "percentSubTitleImgFileName";
		internal static readonly string PREF_GAME_IMG_URL = "percentGameImgUrl";
		internal static readonly string PREF_GAME_ICON_IMG_URL = "percentGameIconImgUrl";
        internal static readonly string PREF_GAME_IMG_FILE_NAME = "percentGameImgFileName";
		internal static readonly string PREF_GAME_ICON_IMG_FILE_NAME = "percentGameIconImgFileName";

		private static readonly string STR_EMPTY = "empty";
		private static readonly string SLASH = "/";
		private static readonly string EX_PNG = ".png";

		/// <summary>
		/// resolvePath turns a stored file name into cachePath/name.png.
		/// </summary>
		private string cachePath = Application.persistentDataPath + "/cache";

		/// <summary>
		/// Creates the cache folder up front so the file writes in saveTexture find the directory
		/// present.
		/// </summary>
		internal ImageManager() {
			if (!Directory.Exists(cachePath)) {
				Directory.CreateDirectory(cachePath);
			}
		}

		internal bool isCacheExist(string prefUrlName, string prefFileName, string url){
			string prefUrl = PlayerPrefs.GetString(prefUrlName, STR_EMPTY);
            string path = resolvePath(PlayerPrefs.GetString(prefFileName, STR_EMPTY));

			if (prefUrl.Equals(url) && isFileExist(path)) {
				return true;
			}

			return false;
		}

        /// <summary>
        /// Hits if either the game's image pair or its icon pair matches url. For game id 12, the
        /// keys are percentGameImgUrl12 and percentGameImgFileName12, then the matching icon keys.
        /// </summary>
        internal bool isCacheExist(int gamdId, string url) {
			if (isCacheExist(PREF_GAME_IMG_URL + gamdId, PREF_GAME_IMG_FILE_NAME + gamdId, url)
				|| isCacheExist(PREF_GAME_ICON_IMG_URL + gamdId, PREF_GAME_ICON_IMG_FILE_NAME + gamdId, url)) {
				return true;
			}
			return false;
		}

        private bool isFileExist(string path) {
			FileInfo fileInfo = new FileInfo(path);
			if (fileInfo.Exists) {
				return true;
			}
			return false;
		}

		internal void saveTexture(string prefUrlName, string prefFileName, Texture2D texture, string url){
			byte[] bytes = texture.EncodeToPNG();
            // The current time as a Windows file time gives a numeric name, so saves made at
            // different instants get different files.
            string uniqueName = DateTime.Now.ToFileTime().ToString();
            // The PNG is written before the keys are updated. If recording the keys throws, only
            // an error is logged.
            File.WriteAllBytes(resolvePath(uniqueName), bytes);
			try {
				PlayerPrefs.SetString(prefUrlName, url);
                PlayerPrefs.SetString(prefFileName, uniqueName);
			} catch {
				Logger.error("Save cache image fail.");
			}
		}

		private string resolvePath(string fileName) {
            return cachePath + SLASH + fileName + EX_PNG;
        }

        /// <summary>
        /// prefName is a file-name key. Its "empty" default marks a key that was never set.
        /// </summary>
        internal Texture2D loadTextureFromCache(string prefName) {
            string fileName = PlayerPrefs.GetString(prefName, STR_EMPTY);
            if (fileName.Equals(STR_EMPTY)) {
                Logger.error("There is no cached file.");
                return null;
            }

            string path = resolvePath(fileName);
            if (!isFileExist(path)) {
                Logger.error("Cached file is exist in list But There is no actual cached file.");
                return null;
            }

			return loadPNG(path);
		}

		internal Texture2D loadPNG(string filePath){
			Texture2D tex = null;
			if (isFileExist(filePath)) {
				try{
					byte[] fileData = File.ReadAllBytes(filePath);
					// The 2×2 size is a placeholder, because LoadImage resizes the texture to the
					// PNG's own dimensions. If reading the file throws, null is returned.
					tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
					tex.LoadImage(fileData);
				} catch{
					Logger.error("Cached file load fail");
				}
			}
			return tex;
		}
	}
}
