/*
 * Gives each subclass one static instance, which Awake claims if the slot is empty or the getter
 * fills with the first object of that type, inactive ones included. Either way InternalInit runs
 * once, and OnDestroy clears the slot and calls InternalOnDestroy only after initialization.
 */
using System.Linq;
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T _instance;

	private bool _isInitialized;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectsOfType<T>(true).FirstOrDefault();
				if (_instance != null)
					_instance.Initialize();
			}

			return _instance;
		}
	}

	protected abstract void InternalInit();

	protected abstract void InternalOnDestroy();

	private void Awake()
	{
		if (_instance == null)
			_instance = (T)this;

		if (_instance == this)
			Initialize();
	}

	private void Initialize()
	{
		if (_isInitialized)
			return;

		_isInitialized = true;
		InternalInit();
	}

	private void OnDestroy()
	{
		if (_instance == this)
			_instance = null;

		if (_isInitialized)
			InternalOnDestroy();
	}
}
