using System;
using UnityEngine;

namespace JellyTools.Utils
{
	public class JBMonoHelper : MonoBehaviour
	{
		private static JBMonoHelper _helper;
		private static Action<bool> _applicationPause;
		private static Action _applicationQuit;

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

		public event Action<bool> ApplicationPause
		{
			add => _applicationPause += value;
			remove => _applicationPause -= value;
		}

		public event Action ApplicationQuit
		{
			add => _applicationQuit += value;
			remove => _applicationQuit -= value;
		}

		private void OnApplicationPause(bool isPaused)
		{
			_applicationPause.SafeInvoke(isPaused);
		}

		private void OnApplicationQuit()
		{
			_applicationQuit.SafeInvoke();
		}
	}
}
