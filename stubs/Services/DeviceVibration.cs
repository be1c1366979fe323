// Stand-in for the vibration plugin: logs each vibration.
using UnityEngine;

public static class DeviceVibration
{
    public static void Vibrate(float strength)
    {
        Debug.Log($"Vibration: Vibrate {strength}");
    }
}
