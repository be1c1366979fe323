// Stand-in for the local notifications plugin: logs the notification it would schedule.
using UnityEngine;

public static class NotificationManager
{
    public static void SetOfflineEarningsNotification(System.Numerics.BigInteger earnings)
    {
        Debug.Log($"Notifications: SetOfflineEarningsNotification {earnings}");
    }
}
