/// <summary>
/// Defines fourteen sound kinds, valued from zero upward in declaration order.
/// </summary>
public enum SoundType
{
    AutoRifle,
    SMG,
    Burst,
    Pulse,
    Missile,
    Laser,
    Coin,
    LevelUP,
    UnlockRobot,
    Merge,
    MonsterHit,
    Explosion,
    Purchase,
    Click
}
