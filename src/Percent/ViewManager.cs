/*
 * Lays out the cross-marketing screen's seven images and two buttons for vertical or other display
 * modes. The seven images are the title, main, sub title and four sub images. initialize must run
 * first to collect their RectTransforms. The DisplayMode setter then moves the images, fills the
 * per-image show and hide X arrays, resizes the main image and places the buttons. showTexture
 * makes every image opaque white and turns background raycasting on, which Awake turned off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Percent {
	public class ViewManager : MonoBehaviour {
		/// <summary>
		/// Together these span marketing data slots 1 to 4, the sub entries.
		/// </summary>
		internal static int VALUE_START_INDEX_OF_SUB = 1;
		internal static int VALUE_NUM_OF_SUB = 4;

		/// <summary>
		/// Seven images, indexed by the private constants below. This count sizes viewTrans and
		/// both X arrays.
		/// </summary>
		internal static int VALUE_NUM_OF_LOAD_TEXTURE = 7;

		private static readonly int VALUE_INDEX_OF_TITLE = 0;
		private static readonly int VALUE_INDEX_OF_MAIN = 1;
		private static readonly int VALUE_INDEX_OF_SUB_TITLE = 2;
		private static readonly int VALUE_INDEX_OF_SUB_IMAGE_1 = 3;
		private static readonly int VALUE_INDEX_OF_SUB_IMAGE_2 = 4;
		private static readonly int VALUE_INDEX_OF_SUB_IMAGE_3 = 5;
		private static readonly int VALUE_INDEX_OF_SUB_IMAGE_4 = 6;

        private Mode displayMode;
        /// <summary>
        /// Setting the mode reapplies the whole layout through viewTrans, so it must not be set
        /// before initialize fills that array.
        /// </summary>
        public Mode DisplayMode {
            get {
                return displayMode;
            }
            set {
                displayMode = value;

                setPosToShowPos();
                setAnimationPos();
                changeMainTextureSize();
                changeButtonPosition();
            }
        }

        public RawImage title;
		public RawImage main;
		public RawImage subTitle;
		public RawImage[] sub;
        public RawImage background;

		public RawImage[] buttons;

		/// <summary>
		/// Per-image X values for the show and hide states, indexed like viewTrans.
		/// </summary>
		internal float[] showAnimXes = new float[VALUE_NUM_OF_LOAD_TEXTURE];
		internal float[] hideAnimXes = new float[VALUE_NUM_OF_LOAD_TEXTURE];

		private RectTransform[] viewTrans = new RectTransform[VALUE_NUM_OF_LOAD_TEXTURE];

		void Awake() {
            enableNonCrossMarketingUI();
		}

        // background 가 Marketing 영역 위에 덮어쓰지 않도록 하기 위해 Raycast 를 처리하지 못하게 설정
		internal void enableNonCrossMarketingUI() {
			background.raycastTarget = false;
		}

		/// <summary>
		/// The sub image slots read sub[0] to sub[3], so sub needs at least four entries.
		/// </summary>
		internal void initialize() {
			viewTrans[VALUE_INDEX_OF_TITLE] = title.GetComponent<RectTransform>();
			viewTrans[VALUE_INDEX_OF_MAIN] = main.GetComponent<RectTransform>();
			viewTrans[VALUE_INDEX_OF_SUB_TITLE] = subTitle.GetComponent<RectTransform>();
			viewTrans[VALUE_INDEX_OF_SUB_IMAGE_1] = sub[0].GetComponent<RectTransform>();
			viewTrans[VALUE_INDEX_OF_SUB_IMAGE_2] = sub[1].GetComponent<RectTransform>();
			viewTrans[VALUE_INDEX_OF_SUB_IMAGE_3] = sub[2].GetComponent<RectTransform>();
			viewTrans[VALUE_INDEX_OF_SUB_IMAGE_4] = sub[3].GetComponent<RectTransform>();
		}

		internal void setPosToShowPos() {
			if (displayMode.Equals(Mode.VERTICAL)) {
				// Vertical mode stacks the title, main and sub title at x 2610 and lays the four
				// sub images in a row at y -870.
				viewTrans[VALUE_INDEX_OF_TITLE].localPosition = new Vector2(2610, 966);
				viewTrans[VALUE_INDEX_OF_MAIN].localPosition = new Vector2(2610, 136);
				viewTrans[VALUE_INDEX_OF_SUB_TITLE].localPosition = new Vector2(2610, -682);
				viewTrans[VALUE_INDEX_OF_SUB_IMAGE_1].localPosition = new Vector2(2225, -870);
				viewTrans[VALUE_INDEX_OF_SUB_IMAGE_2].localPosition = new Vector2(2482, -870);
				viewTrans[VALUE_INDEX_OF_SUB_IMAGE_3].localPosition = new Vector2(2738, -870);
				viewTrans[VALUE_INDEX_OF_SUB_IMAGE_4].localPosition = new Vector2(2995, -870);
			} else {
				// Other modes keep the title and main at x 2625 and stack the four sub images in a
				// column at x 3521, from y 386 down to -386.
				viewTrans[VALUE_INDEX_OF_TITLE].localPosition = new Vector2(2625, 427);
				viewTrans[VALUE_INDEX_OF_MAIN].localPosition = new Vector2(2625, 0);
				viewTrans[VALUE_INDEX_OF_SUB_TITLE].localPosition = new Vector2(2610, -682);
				viewTrans[VALUE_INDEX_OF_SUB_IMAGE_1].localPosition = new Vector2(3521, 386);
				viewTrans[VALUE_INDEX_OF_SUB_IMAGE_2].localPosition = new Vector2(3521, 130);
				viewTrans[VALUE_INDEX_OF_SUB_IMAGE_3].localPosition = new Vector2(3521, -130);
				viewTrans[VALUE_INDEX_OF_SUB_IMAGE_4].localPosition = new Vector2(3521, -386);
			}
		}

		private void setAnimationPos() {
			if (displayMode.Equals(Mode.VERTICAL)) {
                showAnimXes[VALUE_INDEX_OF_TITLE] = 0;
				showAnimXes[VALUE_INDEX_OF_MAIN] = 0;
				showAnimXes[VALUE_INDEX_OF_SUB_TITLE] = 0;
				showAnimXes[VALUE_INDEX_OF_SUB_IMAGE_1] = -385;
				showAnimXes[VALUE_INDEX_OF_SUB_IMAGE_2] = -128;
				showAnimXes[VALUE_INDEX_OF_SUB_IMAGE_3] = 128;
				showAnimXes[VALUE_INDEX_OF_SUB_IMAGE_4] = 385;

				// In vertical mode, each hide value is the negated resting x. For example, sub
				// image 1 rests at 2225 and hides at -2225, which sum to 0.
				hideAnimXes[VALUE_INDEX_OF_TITLE] = -2610;
				hideAnimXes[VALUE_INDEX_OF_MAIN] = -2610;
				hideAnimXes[VALUE_INDEX_OF_SUB_TITLE] = -2610;
				hideAnimXes[VALUE_INDEX_OF_SUB_IMAGE_1] = -2225;
				hideAnimXes[VALUE_INDEX_OF_SUB_IMAGE_2] = -2482;
				hideAnimXes[VALUE_INDEX_OF_SUB_IMAGE_3] = -2738;
				hideAnimXes[VALUE_INDEX_OF_SUB_IMAGE_4] = -2995;
			} else {
                // Here every sub image shares the show value 762. The title and main hide at
                // -2625, the negation of their resting x.
                showAnimXes[VALUE_INDEX_OF_TITLE] = -134;
                showAnimXes[VALUE_INDEX_OF_MAIN] = -134;
                showAnimXes[VALUE_INDEX_OF_SUB_TITLE] = -2610;
                showAnimXes[VALUE_INDEX_OF_SUB_IMAGE_1] = 762;
                showAnimXes[VALUE_INDEX_OF_SUB_IMAGE_2] = 762;
                showAnimXes[VALUE_INDEX_OF_SUB_IMAGE_3] = 762;
                showAnimXes[VALUE_INDEX_OF_SUB_IMAGE_4] = 762;

				hideAnimXes[VALUE_INDEX_OF_TITLE] = -2625;
				hideAnimXes[VALUE_INDEX_OF_MAIN] = -2625;
				hideAnimXes[VALUE_INDEX_OF_SUB_TITLE] = -3521;
				hideAnimXes[VALUE_INDEX_OF_SUB_IMAGE_1] = -3521;
				hideAnimXes[VALUE_INDEX_OF_SUB_IMAGE_2] = -3521;
				hideAnimXes[VALUE_INDEX_OF_SUB_IMAGE_3] = -3521;
				hideAnimXes[VALUE_INDEX_OF_SUB_IMAGE_4] = -3521;
			}
		}

		private void changeMainTextureSize() {
			if (displayMode.Equals(Mode.VERTICAL)) {
				// The vertical and other sizes are the same pair swapped: 1010×1510 versus
				// 1510×1010.
				viewTrans[VALUE_INDEX_OF_MAIN].sizeDelta = new Vector2(1010, 1510);
			} else {
				viewTrans[VALUE_INDEX_OF_MAIN].sizeDelta = new Vector2(1510, 1010);
			}
		}

		private void changeButtonPosition() {
			if (displayMode.Equals(Mode.VERTICAL)) {
                // The buttons' parents are moved, not the buttons themselves. They are placed
                // mirrored at ±x on the same y.
                buttons[0].transform.parent.GetComponent<RectTransform>().localPosition = new Vector2(438, 684);
                buttons[1].transform.parent.GetComponent<RectTransform>().localPosition = new Vector2(-438, 684);
			} else {
                buttons[0].transform.parent.GetComponent<RectTransform>().localPosition = new Vector2(672, 427);
                buttons[1].transform.parent.GetComponent<RectTransform>().localPosition = new Vector2(-672, 427);
			}
		}

        internal void showTexture() {
            // White with full alpha shows each image untinted and fully visible.
            title.color = Color.white;
            main.color = Color.white;
            subTitle.color = Color.white;

            for (int i = 0; i < sub.Length; i++) {
                sub[i].color = Color.white;
            }

            for (int i = 0; i < buttons.Length; i++) {
                buttons[i].color = Color.white;
            }

            disableNonCrossMarketingUI();
        }

        private void disableNonCrossMarketingUI() {
            // The background catches raycasts again, reversing the setting made in Awake.
            background.raycastTarget = true;
        }
	}
}
