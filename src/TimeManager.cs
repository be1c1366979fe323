/*
 * Controls Time.timeScale: SetPause freezes or restores it, and SlowMoAndBack slows it for a fixed
 * real-time span, restarting the span if called again.
 */
using System.Collections;
using UnityEngine;

public class TimeManager : MonoSingleton<TimeManager>
{
	[SerializeField]
	private float _slowMoScale = 0.2f;

	[SerializeField]
	private float _slowMoDuration = 1f;

	private bool _isPaused;
	private Coroutine _slowMo;

	public void SetPause(bool isPaused)
	{
		_isPaused = isPaused;
		Time.timeScale = isPaused ? 0 : 1;
	}

	public void SlowMoAndBack()
	{
		if (_slowMo != null)
			StopCoroutine(_slowMo);

		_slowMo = StartCoroutine(SlowMo());
	}

	private IEnumerator SlowMo()
	{
		if (!_isPaused)
			Time.timeScale = _slowMoScale;

		yield return new WaitForSecondsRealtime(_slowMoDuration);

		// Restores to 0 rather than 1 if a pause came in during the slow motion.
		Time.timeScale = _isPaused ? 0 : 1;
		_slowMo = null;
	}

	protected override void InternalInit()
	{
	}

	protected override void InternalOnDestroy()
	{
	}
}
