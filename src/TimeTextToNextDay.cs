using Assets.Scripts.UI;
using System;
using UnityEngine;

/// <summary>
/// Shows a countdown to local midnight and reloads the scene once it reaches zero.
/// </summary>
public class TimeTextToNextDay : MonoBehaviour
{
    [SerializeField]
    private string _prefix = "MORE IN ";

    [SerializeField]
    private TextAdapter _adapter;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        var toTomorrow = DateTime.Today.AddDays(1) - DateTime.Now;
        // Rounded to whole seconds, so the value can reach zero up to half a second before
        // midnight.
        var totalSeconds = Convert.ToInt32(toTomorrow.TotalSeconds);
        _adapter.text = _prefix + TimeSpanUtil.AsTimeSpanFromSeconds(totalSeconds);
        // Checked every frame, so the reload can be requested on more than one frame.
        if (totalSeconds <= 0) {
            MonoSingleton<SharedUi>.instance.ReloadGameScene();
        }
    }
}
