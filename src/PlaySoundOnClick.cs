/*
 * Plays the configured sound type on the configured channel through the SoundPlayer singleton each
 * time the sibling Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PlaySoundOnClick : MonoBehaviour
{
    [SerializeField]
    private SoundType _type;

    [SerializeField]
    private SoundChannel _channel;

    private Button _button;

    private void Start()
    {
        _button = GetComponent<Button>();

        _button.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        // With no SoundPlayer in the scene the click stays silent.
        if (SoundPlayer.instance == null) return;

        SoundPlayer.instance.PlaySoundByType(_type, _channel);
    }
}
