// Stand-in for the store review prompt: logs each request to show it.
using UnityEngine;

public class RateGame : MonoBehaviour
{
    public static RateGame instance;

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

    public void TriggerRating(bool fromButton)
    {
        Debug.Log($"RateGame: TriggerRating {fromButton}");
    }
}
