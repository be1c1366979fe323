/*
 * Names six message kinds: missing coins, gems, slots or videos, and purchase outcomes.
 */
namespace Assets.Scripts.UI
{
    public enum MessageType
    {
        NoCoins,
        NoGems,
        NoSlots,
        PurchaseFailed,
        PurchaseCompleted,
        NoVideos
    }
}
