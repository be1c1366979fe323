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

    // The midnight a reload was last asked for; static, as each reload starts a new countdown.
    private static DateTime _reloadedFor;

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
        // Asked once per midnight, though zero lasts for several frames and scenes.
        if (totalSeconds <= 0 && _reloadedFor != DateTime.Today.AddDays(1)) {
            _reloadedFor = DateTime.Today.AddDays(1);
            MonoSingleton<SharedUi>.instance.ReloadGameScene();
        }
    }
}
