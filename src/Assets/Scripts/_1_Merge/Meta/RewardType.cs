/*
 * Lists three reward kinds: gems, a slot or a tower.
 */
namespace Assets.Scripts._1_Merge.Meta
{
    public enum RewardType
    {
        Gems,
        Slot,
        Tower
    }
}
