/*
 * On first access, creates a persistent GameObject holding this component, and creates it again if
 * it was destroyed. Forwards Unity's application pause and quit messages to subscribers of its two
 * events.
 */
using System;
using UnityEngine;

namespace JellyTools.Utils
{
	public class JBMonoHelper : MonoBehaviour
	{
		private static JBMonoHelper _helper;

		public static JBMonoHelper HelperGameObject
		{
			get
			{
				if (_helper == null)
				{
					var helperObject = new GameObject(nameof(JBMonoHelper));
					DontDestroyOnLoad(helperObject);
					_helper = helperObject.AddComponent<JBMonoHelper>();
				}

				return _helper;
			}
		}

		public event Action<bool> ApplicationPause;

		public event Action ApplicationQuit;

		private void OnApplicationPause(bool isPaused)
		{
			ApplicationPause.SafeInvoke(isPaused);
		}

		private void OnApplicationQuit()
		{
			ApplicationQuit.SafeInvoke();
		}
	}
}
