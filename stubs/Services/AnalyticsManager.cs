// Stand-in for the analytics service: logs each event or property it is given.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AnalyticsManager
{
    public static void SetCoinBalance(float balance) => Debug.Log($"Analytics: SetCoinBalance {balance}");

    public static void SetGemBalance(int balance) => Debug.Log($"Analytics: SetGemBalance {balance}");

    public static void SetMaxRobotLevel(int level) => Debug.Log($"Analytics: SetMaxRobotLevel {level}");

    public static void SendNewItemUnlockedEvent() => Debug.Log("Analytics: SendNewItemUnlockedEvent");

    public static void SendPopupOpenedEvent(string triggeredBy, bool isPushed) =>
        Debug.Log($"Analytics: SendPopupOpenedEvent {triggeredBy} {isPushed}");

    public static void SendPopupClosedEvent() => Debug.Log("Analytics: SendPopupClosedEvent");

    public static void SendInGamePurchaseEvent(string item, Dictionary<string, float> prices, string category) =>
        Debug.Log($"Analytics: SendInGamePurchaseEvent {item} [{string.Join(", ", prices.Select(p => $"{p.Key}={p.Value}"))}] {category}");

    public static void SetLastRVTrigger(string trigger) => Debug.Log($"Analytics: SetLastRVTrigger {trigger}");
}
