/*
 * Gates an action behind a timer: TryActivate succeeds only when ready and restarts the countdown,
 * and Update counts down and raises Ready once on reaching zero.
 */
using System;
using UnityEngine;

public class Cooldown : MonoBehaviour
{
	[SerializeField]
	private float _cooldownTime = 1;

	private float _remainingTime;

	public event Action Ready;
	public event Action Activated;

	public float CooldownTime => _cooldownTime;

	public bool IsReady => _remainingTime <= 0;

	/// <summary>
	/// A 2 s cooldown with 0.5 s left gives 0.75; a cooldown of zero or less reports 1.
	/// </summary>
	public float Readiness => _cooldownTime <= 0 ? 1 : Mathf.Clamp01(1 - _remainingTime / _cooldownTime);

	public bool TryActivate()
	{
		if (!IsReady)
			return false;

		_remainingTime = _cooldownTime;
		Activated.SafeInvoke();
		return true;
	}

	private void Update()
	{
		if (_remainingTime <= 0)
			return;

		_remainingTime -= Time.deltaTime;

		if (_remainingTime <= 0)
		{
			_remainingTime = 0;
			Ready.SafeInvoke();
		}
	}
}
