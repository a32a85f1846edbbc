/*
 * Runs a cross-promotion popup. Awake destroys the object when Utils.isC4Mod() is true. Otherwise,
 * if an id was set in the scene, it builds helper components, requests marketing data and then
 * loads its textures, and state reaches LOAD_SUCCESS only after both steps succeed. The static
 * instance lets showAds and hideAndDelete reach the object from anywhere. A show request made
 * before loading finishes is stored by scene build index and replayed when the textures arrive,
 * but only if the scene has not changed. A PlayerPrefs counter keeps the popup hidden for the
 * first initializations, and any load failure hides the popup and destroys the object after a
 * delay.
 */
using Percent;
using System;
using Unity.Lang;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Percent
{
    public class CrossMarketingManager : MonoBehaviour
    {
        #region Pref
        /// <summary>
        /// Number of initializations during which show() is suppressed; it is written into
        /// PlayerPrefs whenever the key is missing.
        /// </summary>
        private static readonly int VALUE_SHOW_POPUP_AFTER_RETENSION = 2;
        private static readonly String PREF_SHOW_POPUP_AFTER_RETENSION = "ShowAfterRetension";
        #endregion

        #region Variables
        [Header("Cross Marketing v2.0.7", order = 2)]
        [Space(-10, order = 1)]
        [Space(10, order = 3)]
        [Header( "I I I %", order = 0)]
        private static CrossMarketingManager instance;

        /// <summary>
        /// Copied from viewMode in onInitialize; setCanvasScalerByMode reads it and ViewManager
        /// receives it as its DisplayMode.
        /// </summary>
        public static Mode mode;

        public Mode viewMode;

        [Tooltip("Default is true. Animation will be play even if TimeScale is zero")]
        public bool ignoreTimeScale = true;

        [HideInInspector]
        public UnityAction onShow;
        [HideInInspector]
        public UnityAction onClose;
        [HideInInspector]
        public UnityAction onDestroy;
        [HideInInspector]
        public UnityAction onLoadDataSuccess;
        [HideInInspector]
        public UnityAction onLoadDataFail;

        private State state;
        private AnimationManager animManager;
        private MarketingDataLoader marketingDataLoader;
        private TextureLoader textureLoader;
        private ClickReporter clickReporter;
        private ViewManager viewManager;

        [SerializeField]
        private int id = -1;
        /// <summary>
        /// -1 means show() has not been called. currentLevel starts at -2, which differs from that
        /// marker, so a show() made before any sceneLoaded event still counts as a call and still
        /// matches the current scene.
        /// </summary>
        private int levelOfCallShow = -1;
        private int currentLevel = -2;
        /// <summary>
        /// Holds the targetFrameRate that was in effect before the show animation forced 60;
        /// OnDestroy restores it only when animationMode is set.
        /// </summary>
        private int cacheFrameRate = 60;
        private bool animationMode;
        /// <summary>
        /// Captured once during initialization, before the counter is decremented, so it stays
        /// fixed for the rest of the session.
        /// </summary>
        private bool isRetensionEnoughAtLaunch;
        #endregion // Variables

        #region Event Handler
        /// <summary>
        /// Static entry point; if no manager has awakened it only logs an error.
        /// </summary>
        public static void showAds()
        {
            if (instance != null)
            {
                instance.show();
            }
            else
            {
                Logger.error("NULL Instance. showAds() will NOT be executed.");
            }
        }

        public static void hideAndDelete()
        {
            if (instance != null)
            {
                instance.hideAndDestroy();
            }
            else
            {
                Logger.error("NULL Instance. hideAndDestroy() will NOT be executed.");
            }
        }

        /// <summary>
        /// The scene is recorded before either early exit, so a call that arrives while data is
        /// still loading is remembered and replayed by onTextureLoad. Only LOAD_SUCCESS moves to
        /// SHOW, so a repeated call while already showing does nothing.
        /// </summary>
        void show()
        {
            levelOfCallShow = currentLevel;

            if (!isRetensionEnoughAtLaunch)
            {
                return;
            }

            if (state.Equals(State.LOAD_SUCCESS))
            {
				state = State.SHOW;

                viewManager.showTexture();
                playShowAnimation();

                if (onShow != null)
                {
                    onShow.Invoke();
                }
            }
        }

        /// <summary>
        /// True only when the stored counter is 0 or below; for example, a stored 1 gives false and
        /// a stored 0 gives true.
        /// </summary>
        private bool isRetensionEnoughToShow()
        {
            if (getwillShowAfterRetensionPref() > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Seeds the key with 2 when it is missing, so the very first initialization reads 2.
        /// </summary>
        private int getwillShowAfterRetensionPref()
        {
            if (!PlayerPrefs.HasKey(PREF_SHOW_POPUP_AFTER_RETENSION))
            {
                PlayerPrefs.SetInt(PREF_SHOW_POPUP_AFTER_RETENSION, VALUE_SHOW_POPUP_AFTER_RETENSION);
            }
            
            return PlayerPrefs.GetInt(PREF_SHOW_POPUP_AFTER_RETENSION);
        }

        /// <summary>
        /// Estimates the frame rate from the last frame's deltaTime. At 50 fps or more it plays the
        /// animated show with targetFrameRate forced to 60; below that it jumps straight to the
        /// animation's end state. For example, a deltaTime of 0.025 gives 40 fps and no animation.
        /// With a timeScale of 0, deltaTime is 0, the float division gives infinity and the
        /// animated path is taken. animationMode later decides how hide() runs and whether
        /// OnDestroy restores the rate.
        /// </summary>
        void playShowAnimation()
        {
                int THRESHOLD_FOR_ONE_FRAME_GAP = 50;
                // A 0.02s deltaTime gives 50.
                float framesPerSecond = 1.0f / Time.deltaTime;
				if (framesPerSecond >= THRESHOLD_FOR_ONE_FRAME_GAP)
				{
					cacheFrameRate = Application.targetFrameRate;
					Application.targetFrameRate = 60;
					animationMode = true;
					animManager.playShowAnimation();
				}
				else
				{
                    animationMode = false;
					animManager.showAnimationToEnd();
				}
        }

		/// <summary>
		/// Each image handler opens the store URL of its entry in the static
		/// MarketingDataLoader.marketingDatas table, then reports the click with this manager's id
		/// and that entry's gameId.
		/// </summary>
		public void onMainImageClick()
		{
			goMarket(MarketingDataLoader.marketingDatas[MarketingDataLoader.DATA_MAIN].storeUrl);
			clickReporter.report(id, MarketingDataLoader.marketingDatas[MarketingDataLoader.DATA_MAIN].gameId);
		}

		public void onFirstSubImageClick()
		{
			goMarket(MarketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_FIRST].storeUrl);
			clickReporter.report(id, MarketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_FIRST].gameId);
		}

		public void onSecondSubImageClick()
		{
			goMarket(MarketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_SECOND].storeUrl);
			clickReporter.report(id, MarketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_SECOND].gameId);
		}

		public void onThirdSubImageClick()
		{
			goMarket(MarketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_THIRD].storeUrl);
			clickReporter.report(id, MarketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_THIRD].gameId);
		}

		public void onFourthSubImageClick()
		{
			goMarket(MarketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_FOURTH].storeUrl);
			clickReporter.report(id, MarketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_FOURTH].gameId);
		}

		private void goMarket(String marketUrl)
		{
            Application.OpenURL(marketUrl);
		}
		#endregion // Event Handler

		#region Life Cycle
        /// <summary>
        /// instance is set before the mod check, so it can point at an object that is about to be
        /// destroyed. With id left at -1, nothing is initialized and show() exits early because
        /// isRetensionEnoughAtLaunch stays false.
        /// </summary>
        void Awake()
        {
			instance = this;
            if (Unity.Lang.Utils.isC4Mod())
            {
                Destroy(gameObject);
            }

            else if (didCrossMarketingIDSet())
            {
                onInitialize();
                if (state.Equals(State.INIT_SUCCESS))
                {
                    // Loading starts only after a completed initialization; onMarketingDataLoad
                    // continues the chain into the texture load.
                    marketingDataLoader.requestMarketingData(id, onMarketingDataLoad);
                }
            }
            else
            {
                Logger.error("Need to set cross marketing ID!!");
            }

        }

        bool didCrossMarketingIDSet()
        {
            // id is set in the scene; -1 means none was.
            if (id.Equals(-1))
            {
                return false;
            }
            return true;
        }

        void onInitialize()
		{
			// The sceneLoaded subscription and DontDestroyOnLoad keep the manager alive across
			// scene changes while tracking the current build index. mode must be set before the
			// canvas scaler and the ViewManager use it.
			SceneManager.sceneLoaded += OnLevelWasLoaded_V_5_4_0;
			DontDestroyOnLoad(this);

			state = State.INIT;

			mode = viewMode;

			setCanvasScalerByMode();

			// AnimationManager and ViewManager are found by object name in the loaded scenes; the
			// other three helpers are added to this object.
			animManager = GameObject.Find("AnimationManager").GetComponent<AnimationManager>();
            animManager.ignoreTimeScale = ignoreTimeScale;

			marketingDataLoader = gameObject.AddComponent<MarketingDataLoader>();

			clickReporter = gameObject.AddComponent<ClickReporter>();


			viewManager = GameObject.Find("ViewManager").GetComponent<ViewManager>();
			viewManager.initialize();
			viewManager.DisplayMode = mode;

			textureLoader = gameObject.AddComponent<TextureLoader>();

            // Reads the counter before decrementing it. A stored 2 gives false and leaves 1; a
            // stored 1 gives false and leaves 0; from then on the value is true and the counter is
            // no longer decremented.
            isRetensionEnoughAtLaunch = isRetensionEnoughToShow();
            if (!isRetensionEnoughToShow())
            {
                decreaseShowAfterRetensionPref();
            }


			state = State.INIT_SUCCESS;
		}

		/// <summary>
		/// Reference resolution is 1242x2208 for VERTICAL and the swapped pair for any other mode.
		/// </summary>
		void setCanvasScalerByMode()
		{
			float RESOLUTION_VERTICAL = 1242.0f;
			float RESOLUTION_HORIZONTAL = 2208.0f;

			CanvasScaler canvasScaler = transform.GetComponentInChildren<CanvasScaler>();
			if (mode.Equals(Mode.VERTICAL))
			{
				canvasScaler.referenceResolution = new Vector2(RESOLUTION_VERTICAL, RESOLUTION_HORIZONTAL);
			}
			else
			{
				canvasScaler.referenceResolution = new Vector2(RESOLUTION_HORIZONTAL, RESOLUTION_VERTICAL);
			}
		}

        void decreaseShowAfterRetensionPref()
        {
            if (!PlayerPrefs.HasKey(PREF_SHOW_POPUP_AFTER_RETENSION))
            {
                PlayerPrefs.SetInt(PREF_SHOW_POPUP_AFTER_RETENSION, VALUE_SHOW_POPUP_AFTER_RETENSION);
            }
            int willShowAfterRetension = PlayerPrefs.GetInt(PREF_SHOW_POPUP_AFTER_RETENSION) - 1;
            PlayerPrefs.SetInt(PREF_SHOW_POPUP_AFTER_RETENSION, willShowAfterRetension);
        }

        /// <summary>
        /// On success the loader's json goes to the texture loader, which calls onTextureLoad. On
        /// failure the fail callback fires and the module hides and destroys itself.
        /// </summary>
        internal void onMarketingDataLoad(bool isSuccess)
        {
            if (isSuccess)
            {
                textureLoader.loadImageTexture(marketingDataLoader.json, onTextureLoad);
            }
            else
            {
                state = State.LOAD_FAIL;
                if (onLoadDataFail != null)
                {
                    onLoadDataFail.Invoke();
                }
                Logger.error("Could NOT Load Marketing Data. Auto destory module.");

                hideAndDestroy();
            }
        }
        
        /// <summary>
        /// Destruction is delayed 3 seconds, which leaves time for a hide animation started by
        /// hide().
        /// </summary>
        private void hideAndDestroy()
        {
            hide();
            delayedDestroy();
        }

        /// <summary>
        /// The hide animation, onClose and the restore of the other UI run only when the popup is
        /// showing, and they use the animation style chosen at show time. state becomes HIDE in
        /// every case.
        /// </summary>
        private void hide()
        {
			if (state.Equals(State.SHOW))
			{
                if (animationMode)
                {
                    animManager.playHideAnimation();
                }
                else
                {
                    animManager.hideAnimationToEnd();
                }

                if (onClose != null)
				{
					onClose.Invoke();
				}

				viewManager.enableNonCrossMarketingUI();
			}

			state = State.HIDE;
		}

        private void delayedDestroy()
        {
            float DELAY_TIME_FOR_DESTROY = 3.0f;
            Destroy(gameObject, DELAY_TIME_FOR_DESTROY);
        }

        /// <summary>
        /// Success sets LOAD_SUCCESS and fires onLoadDataSuccess, then replays an earlier show()
        /// only if the scene is unchanged. For example, if show() ran in build index 1 and index 2
        /// loaded before the textures finished, the popup waits for a new show() call.
        /// </summary>
        internal void onTextureLoad(bool isSuccess)
        {
            if (isSuccess)
            {
                state = State.LOAD_SUCCESS;
                if (onLoadDataSuccess != null)
                {
                    onLoadDataSuccess.Invoke();
                }
                if (didCalledShow() && isCurrentSceneSameWithCallingShowScene())
                {
                    show();
                }
            }
            else
            {
                state = State.LOAD_FAIL;
                if (onLoadDataFail != null)
                {
                    onLoadDataFail.Invoke();
                }
                Logger.error("Load all texture fail. Auto destory module.");

                hideAndDestroy();
            }
        }

        private bool didCalledShow()
        {
            if (levelOfCallShow.Equals(-1))
            {
                return false;
            }
            return true;
        }

        private bool isCurrentSceneSameWithCallingShowScene()
        {
            if (levelOfCallShow.Equals(currentLevel))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tracks the build index of the most recently loaded scene; the load mode is ignored, so
        /// additive loads also change it.
        /// </summary>
        void OnLevelWasLoaded_V_5_4_0(Scene scene, LoadSceneMode mode)
        {
            currentLevel = scene.buildIndex;
        }

        /// <summary>
        /// SceneManager.sceneLoaded is a static event, so the handler is removed here to stop it
        /// from referring to the destroyed component.
        /// </summary>
        void OnDestroy()
        {
			SceneManager.sceneLoaded -= OnLevelWasLoaded_V_5_4_0;
			if (animationMode)
			{
				Application.targetFrameRate = cacheFrameRate;
			}
			if (onDestroy != null)
			{
				onDestroy.Invoke();
			}
        }
        #endregion
    }
}
