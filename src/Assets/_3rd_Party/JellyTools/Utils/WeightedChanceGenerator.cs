/*
 * Collects weighted chances in a list, kept in the order they were added.
 */
using System.Collections.Generic;

namespace JellyTools.Utils
{
	public class WeightedChanceGenerator<T>
	{
		private readonly List<WeightedChance<T>> _chances = new List<WeightedChance<T>>();

		public void AddChance(WeightedChance<T> chance)
		{
			_chances.Add(chance);
		}
	}
}
