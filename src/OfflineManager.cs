/*
 * A day of earnings is RewardManager's gold per second times 86,400 seconds, kept as a BigInteger.
 */
using System.Numerics;
using Assets.Scripts._1_Merge.Meta;

public class OfflineManager : MonoSingleton<OfflineManager>
{
	private const int SecondsPerDay = 86400;

	public BigInteger GetDayOfEarnings()
	{
		return MonoSingleton<RewardManager>.instance.GetTotalGoldPerSecond() * SecondsPerDay;
	}

	protected override void InternalInit()
	{
	}

	protected override void InternalOnDestroy()
	{
	}
}
