/*
 * Gem shop popup singleton that opens and closes by toggling its GameObject and reports each open,
 * with the source that triggered it, and each close to analytics.
 */
using UnityEngine;

public class GemShopPopup : MonoSingleton<GemShopPopup>
{
    /// <summary>
    /// Same as Open with the source fixed to the plus button and the open marked as not pushed.
    /// </summary>
    public void OpenByPlusButton()
    {
        gameObject.SetActive(true);
        AnalyticsManager.SendPopupOpenedEvent("Plus button", false);
    }

    public void Open(string triggeredBy, bool isPushed = false)
    {
        gameObject.SetActive(true);
        AnalyticsManager.SendPopupOpenedEvent(triggeredBy, isPushed);
    }
    public void Close()
    {
        gameObject.SetActive(false);
        AnalyticsManager.SendPopupClosedEvent();
    }

    protected override void InternalInit()
    {
    }

    protected override void InternalOnDestroy()
    {
    }
}
