/*
 * Moves ViewManager's images for the popup's show and hide. Each call first fixes where every view
 * must end and then starts the base tween, which reads the start positions in onTweenStart and
 * moves each view's x along animCurve every frame while the background ColorTween runs alongside.
 * The ToEnd calls skip the motion and jump to the targets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Percent {
	/// <summary>
	/// Slides ViewManager's seven views along x, to showAnimXes to show and by hideAnimXes to hide,
	/// and fades the background with its ColorTween (reversed for hiding).
	/// </summary>
	public class AnimationManager : PercentTween {
		public bool ignoreTimeScale = true;
		public ViewManager viewManager;
		public ColorTween background;

		/// <summary>
		/// The three arrays share one index per view, filled by findViews in ViewManager's order.
		/// </summary>
		private RectTransform[] views = new RectTransform[ViewManager.VALUE_NUM_OF_LOAD_TEXTURE];
		private float[] fromXes = new float[ViewManager.VALUE_NUM_OF_LOAD_TEXTURE];
		private float[] toXes = new float[ViewManager.VALUE_NUM_OF_LOAD_TEXTURE];

		internal void playShowAnimation() {
			setShowTarget();
			play(ignoreTimeScale);
			background.play(ignoreTimeScale);
		}

		internal void showAnimationToEnd() {
			setShowTarget();
			toEndFrame();
			background.toEndFrame();
		}

		internal void playHideAnimation() {
			setHideTarget();
			play(ignoreTimeScale);
			background.play(ignoreTimeScale);
		}

		internal void hideAnimationToEnd() {
			setHideTarget();
			toEndFrame();
			background.toEndFrame();
		}

		private void setShowTarget() {
			findViews();
			for (int i = 0; i < views.Length; i++) {
				toXes[i] = viewManager.showAnimXes[i];
			}
		}

		private void setHideTarget() {
			findViews();
			for (int i = 0; i < views.Length; i++) {
				// Hide targets are offsets from where each view is now: a view at x 0 with an
				// offset of 800 ends at 800.
				toXes[i] = views[i].localPosition.x + viewManager.hideAnimXes[i];
			}
			Color shownColor = background.toColor;
			background.toColor = background.fromColor;
			background.fromColor = shownColor;
		}

		/// <summary>
		/// Same order as ViewManager's VALUE_INDEX_OF_*: title, main, sub title, four sub images.
		/// </summary>
		private void findViews() {
			RawImage[] images = { viewManager.title, viewManager.main, viewManager.subTitle,
				viewManager.sub[0], viewManager.sub[1], viewManager.sub[2], viewManager.sub[3] };
			for (int i = 0; i < views.Length; i++) {
				views[i] = images[i].GetComponent<RectTransform>();
			}
		}

		private void setX(int index, float x) {
			Vector3 position = views[index].localPosition;
			position.x = x;
			views[index].localPosition = position;
		}

		/// <summary>
		/// Starting x is read when the tween begins, so a show or hide started mid-slide carries on
		/// from where the views are, since play stops the running coroutine first.
		/// </summary>
		protected override void onTweenStart(float startTime) {
			for (int i = 0; i < views.Length; i++) {
				fromXes[i] = views[i].localPosition.x;
			}
		}

		protected override void onTween(float startTime) {
			// With the linear curve at progress 0.5 the value is 0.5, so a view going from 0 to
			// 800 sits at 400.
			float value = animCurve.Evaluate(getProgress(startTime));
			for (int i = 0; i < views.Length; i++) {
				setX(i, fromXes[i] + (toXes[i] - fromXes[i]) * value);
			}
		}

		/// <summary>
		/// The last onTween frame ran with progress below 1, so this snaps each view exactly onto
		/// its target.
		/// </summary>
		protected override void onTweenEnd(float startTime) {
			toEndFrame();
		}

		internal override void toEndFrame() {
			for (int i = 0; i < views.Length; i++) {
				setX(i, toXes[i]);
			}
		}
	}
}
