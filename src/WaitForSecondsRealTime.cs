using UnityEngine;

public class WaitForSecondsRealTime : CustomYieldInstruction
{
	private readonly float _endTime;

	public WaitForSecondsRealTime(float seconds)
	{
		_endTime = Time.realtimeSinceStartup + seconds;
	}

	public override bool keepWaiting => Time.realtimeSinceStartup < _endTime;
}
