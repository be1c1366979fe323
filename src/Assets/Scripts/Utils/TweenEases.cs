/*
 * Returns an ease function for an ease type. Every type gets the quartic ease-in-out, which from 0
 * to 10 gives 0.3125 at 0.25 and 9.6875 at 0.75.
 */
namespace Assets.Scripts.Utils
{
	public static class TweenEases
	{
		public enum EaseType
		{
			easeInOutQuart
		}

		public delegate float EasingFunction(float start, float end, float value);

		public static EasingFunction GetEasingFunction(EaseType easeType)
		{
			switch (easeType)
			{
				default:
					return EaseInOutQuart;
			}
		}

		private static float EaseInOutQuart(float start, float end, float value)
		{
			float change = end - start;
			value *= 2;

			if (value < 1)
				return change * 0.5f * value * value * value * value + start;

			value -= 2;
			return -change * 0.5f * (value * value * value * value - 2) + start;
		}
	}
}
