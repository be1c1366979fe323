/*
 * Lobby controls for sound, rating and the collection. Sound is stored in PlayerPrefs as 0 or 1
 * and applied on Start and on every toggle. The rate button goes to the rating flow, or to a web
 * page when no RateGame exists. The collection button raises GalleryClicked and is then locked for
 * two seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LobbyButtons : MonoBehaviour
{
    [SerializeField]
    private Sprite[] _soundBtnStates;

    [SerializeField]
    private Image _buttonImage;

    [SerializeField]
    private string _facebookPageURL;

    [SerializeField]
    private Button _rateUsButton;

    [SerializeField]
    private Button _collectionButton;

    /// <summary>
    /// Always 0 or 1. It is used as the listener volume and as the index into _soundBtnStates,
    /// which needs at least two sprites.
    /// </summary>
    private int _sound = 1;

    public static event Action GalleryClicked;

    // Start is called before the first frame update
    void Start()
    {
        // Defaults to 1 (sound on) when nothing has been saved.
        _sound = PlayerPrefs.GetInt("SoundSettings", 1);
        ApplySoundChange();
        _rateUsButton.onClick.AddListener(OnRateUs);
        _collectionButton.onClick.AddListener(OnCollection);
    }

    private void OnCollection()
    {
        AnimationUtils.SafeInvoke(GalleryClicked);
        _collectionButton.interactable = false;
        // The button is re-enabled after 2 real seconds, which also pass while the time scale is
        // zero.
        StartCoroutine(ReEnableCollection());
    }

    private IEnumerator ReEnableCollection()
    {
        yield return new WaitForSecondsRealtime(2f);
        _collectionButton.interactable = true;
    }

    private void OnRateUs()
    {
        if (RateGame.instance != null)
        {
            RateGame.instance.TriggerRating(true);
        }
        else
        {
            Application.OpenURL(_facebookPageURL);
        }
    }

    public void ToggleSound()
    {
        if (_sound == 0)
        {
            _sound = 1;
        }
        else
        {
            _sound = 0;
        }
        ApplySoundChange();
    }

    private void ApplySoundChange()
    {
        // Volume 0 mutes everything heard by the AudioListener; the choice is saved at once so it
        // survives restarts.
        AudioListener.volume = _sound;
        PlayerPrefs.SetInt("SoundSettings", _sound);
        _buttonImage.sprite = _soundBtnStates[_sound];
    }
}
