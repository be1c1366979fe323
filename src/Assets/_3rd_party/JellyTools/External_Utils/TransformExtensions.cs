/*
 * Calls an action on each child of a transform; with recursive set it also visits every
 * descendant, each parent before its children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets._3rd_party.JellyTools.External_Utils
{
	public static class TransformExtensions
	{
		public static void ForEachChild(this Transform transform, Action<Transform> action, bool recursive)
		{
			// Taking a snapshot of the children first lets the action reparent them without
			// upsetting the loop.
			var children = new List<Transform>();
			for (int i = 0; i < transform.childCount; i++)
				children.Add(transform.GetChild(i));

			foreach (Transform child in children)
			{
				action(child);

				if (recursive)
					child.ForEachChild(action, true);
			}
		}
	}
}
