/*
 * Formats durations as clock text, e.g. 3725 seconds gives 01:02:05; whole days are left out.
 */
using System;

namespace Assets.Scripts.UI
{
	public static class TimeSpanUtil
	{
		public static string AsTimeSpanFromSeconds(int seconds)
		{
			return TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss");
		}

		public static string GetMinutesFormattedTime(TimeSpan time)
		{
			return time.ToString(@"mm\:ss");
		}
	}
}
