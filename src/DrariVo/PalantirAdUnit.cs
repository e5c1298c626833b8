using UnityEngine;

namespace DrariVo {
	/// <summary>
	/// Base of the cross-promo app wall and interstitial: show() brings the unit up, hide() (the close
	/// button's handler) takes it down; the easings are Penner's equations, t from 0 to d, b start, c change.
	/// </summary>
	public class PalantirAdUnit : MonoBehaviour {

		public virtual void show() {
			Palantir.Instance.log(GetType().Name + " shown");
		}

		public virtual void hide() {
			Palantir.Instance.log(GetType().Name + " closed");
		}

		public static float easeInOutBack(float t, float b, float c, float d, float s) {
			s *= 1.525f;
			t /= d / 2f;
			if (t < 1f) {
				return c / 2f * (t * t * ((s + 1f) * t - s)) + b;
			}
			t -= 2f;
			return c / 2f * (t * t * ((s + 1f) * t + s) + 2f) + b;
		}

		public static float easeInOutCubic(float t, float b, float c, float d) {
			t /= d / 2f;
			if (t < 1f) {
				return c / 2f * t * t * t + b;
			}
			t -= 2f;
			return c / 2f * (t * t * t + 2f) + b;
		}
	}
}
