using System.Collections;

using UnityEngine;

namespace Percent {
	/// <summary>
	/// Runs onTweenStart once, onTween every frame while the progress is below 1, then onTweenEnd.
	/// Time is unscaled when play is given ignoreTimeScale, as AnimationManager passes it.
	/// </summary>
	public abstract class PercentTween : MonoBehaviour {
		public AnimationCurve animCurve = AnimationCurve.Linear(0, 0, 1, 1);
		public float duration = 0.5f;

		private bool ignoreTimeScale;

		internal void play(bool ignoreTimeScale) {
			this.ignoreTimeScale = ignoreTimeScale;
			StopAllCoroutines();
			StartCoroutine(tween());
		}

		private IEnumerator tween() {
			float startTime = getTime();
			onTweenStart(startTime);
			while (getProgress(startTime) < 1) {
				onTween(startTime);
				yield return null;
			}
			onTweenEnd(startTime);
		}

		/// <summary>
		/// 0 at startTime, 1 once duration has passed.
		/// </summary>
		protected float getProgress(float startTime) {
			return Mathf.Clamp01((getTime() - startTime) / duration);
		}

		private float getTime() {
			if (ignoreTimeScale) {
				return Time.unscaledTime;
			}
			return Time.time;
		}

		protected abstract void onTweenStart(float startTime);

		protected abstract void onTween(float startTime);

		protected abstract void onTweenEnd(float startTime);

		internal abstract void toEndFrame();
	}
}
