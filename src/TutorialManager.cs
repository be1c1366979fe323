/// <summary>
/// Marks the tutorial as done in MergeProgress when a chest opens.
/// </summary>
public class TutorialManager : MonoSingleton<TutorialManager>
{
	public void ChestOpened()
	{
		MergeProgress.Instance.DidTutorial = true;
	}

	protected override void InternalInit()
	{
	}

	protected override void InternalOnDestroy()
	{
	}
}
