/// <summary>
/// Five sound categories, numbered 0 to 4 in declaration order.
/// </summary>
public enum SoundChannel
{
	Weapons,
	UI,
	Coins,
	Monsters,
	Explosions
}
