/*
 * Defines two ability kinds, Fireball and SummonDefenders, as enum constants.
 */
namespace Assets.Scripts.Data
{
    public enum AbilityType
    {
        Fireball,
        SummonDefenders
    }
}
