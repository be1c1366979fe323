// Stand-in for the ad mediation SDK: every rewarded video counts as watched while delivery is on.
using System;
using UnityEngine;

public class IronSourceManager : MonoBehaviour
{
    public static IronSourceManager instance;

    public bool Deliver = true;

    public static bool IsRVAvailable => instance != null && instance.Deliver;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ShowRV(Action<bool> onFinished)
    {
        Debug.Log("Ads: ShowRV (video watched)");
        onFinished?.Invoke(true);
    }
}
