/*
 * Debug tools that change the player's progress, currency, ads delivery and a static free-shop
 * flag, with a button that shows or hides the panel. In Start the whole panel is destroyed when a
 * GameConfiguration exists with debug mode off. The ads button is removed when there is no
 * IronSourceManager. The public methods are called from buttons wired up outside this code.
 */
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

public class DebugPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject _panel;

    [SerializeField]
    private Button _toggleButton;

    [SerializeField]
    private Button _adsButton;

    [SerializeField]
    private TextAdapter _adsBtnText;

    [SerializeField]
    private TextAdapter _freeShopBtnText;

    /// <summary>
    /// Static, so the flag can be read without a reference to the panel and stays set after the
    /// panel is destroyed.
    /// </summary>
    public static bool FreeShopMode = false;

    private bool isOpened = false;

    void Start()
    {
        _toggleButton.onClick.AddListener(OnTogglePanel);
        // Without a GameConfiguration instance the panel is kept. Destroy takes effect at the end
        // of the frame, so the rest of Start still runs.
        if (GameConfiguration.instance != null && !GameConfiguration.DebugMode)
        {
            Destroy(gameObject);
        } 
        if (IronSourceManager.instance == null) 
        {
            Destroy(_adsButton.gameObject);
        } else
        {
            _adsButton.onClick.AddListener(OnToggleAds);
            _adsBtnText.text = IronSourceManager.instance.Deliver ? "Ads On" : "Ads Off";
        }
    }

    public void FreeShopToggle()
    {
        FreeShopMode = !FreeShopMode;
        _freeShopBtnText.text = FreeShopMode ? "Free shop: on" : "Free shop: off";
    }

    public void AddXP()
    {
        // Adds XP equal to the star requirement of the player's current level.
        MergeProgress.Instance.AddXP(EconomyManager.instance.Metadata.GetLevelStarsRequirement(MergeProgress.Instance.Level));
    }

    public void DoubleMyCoins()
    {
        // Passes the current gold as the amount to ChangeGold.
        MergeProgress.Instance.ChangeGold(MergeProgress.Instance.Gold);
    }

    public void Add50Gems()
    {
        MergeProgress.Instance.ChangeGems(50);
    }

    public void LevelDown()
    {
        MergeProgress.Instance.Level--;
    }

    public void DeletePlayerProgression() {
        // Wipes every PlayerPrefs key, including the "SoundSettings" value that LobbyButtons
        // stores.
        PlayerPrefs.DeleteAll();
    }

    private void OnToggleAds()
    {
        var state = !IronSourceManager.instance.Deliver;
        IronSourceManager.instance.Deliver = state;
        _adsBtnText.text = state ? "Ads On" : "Ads Off";
    }

    private void OnTogglePanel()
    {
        isOpened = !isOpened;   
        _panel.SetActive(isOpened);
    }

    void Update()
    {
    }
}
