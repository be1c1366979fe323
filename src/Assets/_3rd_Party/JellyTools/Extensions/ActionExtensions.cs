/*
 * Invokes a two-argument action if it has subscribers; with catchExceptions set, an exception is
 * logged to the Unity console instead of propagating.
 */
using System;
using UnityEngine;

namespace JellyTools.Extensions
{
	public static class ActionExtensions
	{
		public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2, bool catchExceptions)
		{
			if (action == null)
				return;

			if (!catchExceptions)
			{
				action(arg1, arg2);
				return;
			}

			try
			{
				action(arg1, arg2);
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
			}
		}
	}
}
