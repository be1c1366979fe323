/*
 * Returns a uniformly random element; an empty list makes the indexer throw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JellyTools.Extensions
{
	public static class ListExtensions
	{
		public static T GetRandom<T>(this IList<T> list)
		{
			return list[Random.Range(0, list.Count)];
		}
	}
}
