/*
 * Fades a RawImage's color from fromColor to toColor along the curve and progress supplied by
 * PercentTween.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Percent {
	public class ColorTween : PercentTween {
		public Color fromColor;
		public Color toColor;

		private RawImage image;
		private Color deltaColor;

		void Awake() {
			image = GetComponent<RawImage>();
		}

		protected override void onTweenStart(float startTime) {
			// Stored as from minus to, so in onTween a curve value of 0 gives fromColor and 1
			// gives fromColor − (fromColor − toColor) = toColor.
			deltaColor = fromColor - toColor;
		}

		protected override void onTween(float startTime) {
			image.color = fromColor - (deltaColor * animCurve.Evaluate(getProgress(startTime)));
		}

		protected override void onTweenEnd(float startTime) {
			image.color = toColor;
		}

		internal override void toEndFrame() {
			image.color = toColor;
		}
	}
}
