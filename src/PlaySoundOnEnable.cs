/*
 * Plays the configured sound on the configured channel each time the object is enabled, and does
 * nothing while no SoundPlayer exists.
 */
using UnityEngine;

public class PlaySoundOnEnable : MonoBehaviour
{
    [SerializeField]
    private SoundType _type;

    [SerializeField]
    private SoundChannel _channel;

    private void OnEnable()
    {
        if (SoundPlayer.instance == null) return;

        SoundPlayer.instance.PlaySoundByType(_type, _channel);
    }
}
