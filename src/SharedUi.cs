/*
 * Restarts the current game by reloading the active scene by its name.
 */
using UnityEngine.SceneManagement;

public class SharedUi : MonoSingleton<SharedUi>
{
	public void ReloadGameScene()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	protected override void InternalInit()
	{
	}

	protected override void InternalOnDestroy()
	{
	}
}
