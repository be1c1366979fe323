/*
 * Coroutine tweening helpers, where every typed overload feeds into the float overload. The float
 * overload steps an easing function from the start value toward the target once per frame, sends
 * each eased value to the callback through SafeInvoke, and ends by sending the exact target. The
 * integer overloads truncate the eased floats and skip repeated values. The vector, rotation and
 * colour overloads tween a 0–1 progress and Lerp between their endpoints. FadeUiImage writes only
 * the alpha of one image.
 */
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Scripts.Utils
{
	public static class FastTween
	{
		/// <summary>
		/// Truncates each eased float to a long and reports it only when it differs from the
		/// previous report. For example, easing 0 to 3 through 0.4, 0.9 and 1.2 produces callbacks
		/// of 0 and then 1.
		/// </summary>
		public static IEnumerator Tween(long from, long to, float time, bool ignoreTimeScale, Action<long> progressCallback, TweenEases.EaseType easeType = TweenEases.EaseType.easeInOutQuart)
		{
			if (progressCallback == null || time <= 0)
				yield break;

			// Null makes the first value always fire.
			long? lastValue = null;

			yield return Tween(from, to, time, ignoreTimeScale, delegate (float f)
			{
				// The cast truncates toward zero, so 2.9 becomes 2 and -0.5 becomes 0.
				long newValue = (long)f;

				// A lifted comparison against a null lastValue is false, so the first value always
				// passes.
				if (newValue == lastValue)
					return;

				AnimationUtils.SafeInvoke(progressCallback, newValue);
				lastValue = newValue;
			}, easeType);
		}

		/// <summary>
		/// Works the same way as the long overload, with int truncation and duplicate suppression.
		/// </summary>
		public static IEnumerator Tween(int from, int to, float time, bool ignoreTimeScale, Action<int> progressCallback, TweenEases.EaseType easeType = TweenEases.EaseType.easeInOutQuart)
		{
			if (progressCallback == null || time <= 0)
				yield break;

			int? lastValue = null;

			yield return Tween(from, to, time, ignoreTimeScale, delegate (float f)
			{
				int newValue = (int)f;

				if (newValue == lastValue)
					return;

				AnimationUtils.SafeInvoke(progressCallback, newValue);
				lastValue = newValue;
			}, easeType);
		}

		public static IEnumerator Tween(float from, float to, float time, bool ignoreTimeScale, Action<float> progressCallback, TweenEases.EaseType easeType = TweenEases.EaseType.easeInOutQuart)
		{
			if (progressCallback == null && time <= 0)
				yield break;

			// An infinite duration would never let currentTime reach time, so the loop would run
			// forever.
			if (float.IsPositiveInfinity(time))
			{
				Debug.LogWarning("Attempted to tween with positive infinity time!");
				yield break;
			}

			float currentTime = 0;
			TweenEases.EasingFunction ease = TweenEases.GetEasingFunction(easeType);

			// Progress is computed before time advances, so the first callback gets ease at
			// progress 0. With time 1 and 0.4 s frames, the callbacks get progress 0, 0.4 and 0.8.
			// The clamp then stops at 1, the loop exits, and the last call sends to.
			while (currentTime < time)
			{
				float progress = currentTime / time;
				AnimationUtils.SafeInvoke(progressCallback, ease(from, to, progress));
				yield return null;

				// Clamping keeps currentTime within [0, time], so a long frame cannot push
				// progress past 1.
				currentTime = Mathf.Clamp(currentTime + GetDeltaTime(ignoreTimeScale), 0, time);
			}

			// Sends to directly rather than ease(from, to, 1), so the tween always lands exactly
			// on the target.
			AnimationUtils.SafeInvoke(progressCallback, to);
		}

		/// <summary>
		/// Unscaled delta lets a tween keep running while Time.timeScale is 0.
		/// </summary>
		private static float GetDeltaTime(bool ignoreTimeScale)
		{
			if (ignoreTimeScale)
				return Time.unscaledDeltaTime;

			return Time.deltaTime;
		}


		/// <summary>
		/// Tweens a 0–1 progress with the chosen ease and maps it through Vector2.Lerp. Lerp clamps
		/// t to [0, 1], so an ease that overshoots is flattened at the endpoints.
		/// </summary>
		public static IEnumerator Tween(Vector2 from, Vector2 to, float time, bool ignoreTimeScale, Action<Vector2> progressCallback, TweenEases.EaseType easeType = TweenEases.EaseType.easeInOutQuart)
		{
			if (progressCallback == null || time <= 0)
				yield break;

			yield return Tween(0, 1, time, ignoreTimeScale, delegate (float progress)
			{
				AnimationUtils.SafeInvoke(progressCallback, Vector2.Lerp(from, to, progress));
			}, easeType);
		}

		public static IEnumerator Tween(Vector3 from, Vector3 to, float time, bool ignoreTimeScale, Action<Vector3> progressCallback, TweenEases.EaseType easeType = TweenEases.EaseType.easeInOutQuart)
		{
			if (progressCallback == null || time <= 0)
				yield break;

			yield return Tween(0, 1, time, ignoreTimeScale, delegate (float progress)
			{
				AnimationUtils.SafeInvoke(progressCallback, Vector3.Lerp(from, to, progress));
			}, easeType);
		}

		/// <summary>
		/// Quaternion.Lerp clamps progress and normalizes the result, so every callback gets a unit
		/// rotation.
		/// </summary>
		public static IEnumerator Tween(Quaternion from, Quaternion to, float time, bool ignoreTimeScale, Action<Quaternion> progressCallback, TweenEases.EaseType easeType = TweenEases.EaseType.easeInOutQuart)
		{
			if (progressCallback == null || time <= 0)
				yield break;

			yield return Tween(0, 1, time, ignoreTimeScale, delegate (float progress)
			{
				AnimationUtils.SafeInvoke(progressCallback, Quaternion.Lerp(from, to, progress));
			}, easeType);
		}

		public static IEnumerator Tween(Color from, Color to, float time, bool ignoreTimeScale, Action<Color> progressCallback, TweenEases.EaseType easeType = TweenEases.EaseType.easeInOutQuart)
		{
			if (progressCallback == null || time <= 0)
				yield break;

			yield return Tween(0, 1, time, ignoreTimeScale, delegate (float progress)
			{
				AnimationUtils.SafeInvoke(progressCallback, Color.Lerp(from, to, progress));
			}, easeType);
		}

		/// <summary>
		/// Keeps the image's RGB as read at the start and changes only alpha. Any colour set on the
		/// image elsewhere during the fade is overwritten on the next frame.
		/// </summary>
		public static IEnumerator FadeUiImage(Image image, float from = 1, float to = 0, float time = 1, bool ignoreTimeScale = false, TweenEases.EaseType easeType = TweenEases.EaseType.easeInOutQuart)
		{
			if (time <= 0)
				yield break;

			Color imageColor = image.color;
			// This changes only the local copy; the image shows from when the first callback
			// writes it.
			imageColor.a = from;

			yield return Tween(from, to, time, ignoreTimeScale, delegate (float f)
			{
				imageColor.a = f;
				image.color = imageColor;
			}, easeType);
		}
	}
}
