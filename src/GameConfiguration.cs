/*
 * Exposes the scene's debug flag; DebugMode is false when no instance exists.
 */
using UnityEngine;

public class GameConfiguration : MonoSingleton<GameConfiguration>
{
	[SerializeField]
	private bool _debugMode;

	public static bool DebugMode => instance != null && instance._debugMode;

	protected override void InternalInit()
	{
	}

	protected override void InternalOnDestroy()
	{
	}
}
