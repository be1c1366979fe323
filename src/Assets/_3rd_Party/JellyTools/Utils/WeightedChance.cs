/*
 * Pairs a value with an integer weight, both fixed at construction.
 */
namespace JellyTools.Utils
{
	public class WeightedChance<T>
	{
		public WeightedChance(int weight, T value)
		{
			Weight = weight;
			Value = value;
		}

		public int Weight { get; }
		public T Value { get; }
	}
}
