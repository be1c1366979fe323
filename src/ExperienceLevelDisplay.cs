/*
 * Shows the player's level, their XP against the current level's requirement, and a fill bar. It
 * refreshes on XPGained and bumps the star icon. On PlayerLevelUp it also opens the level-up
 * popup.
 */
using Assets.Game.Scripts.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExperienceLevelDisplay : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _currentLevelText;

    [SerializeField]
    private TextMeshProUGUI _starsStatusText;

    [SerializeField]
    private HitScaler _starHitScaler;

    [SerializeField]
    private Image progressFill;

    // Start is called before the first frame update
    void Start()
    {
        MergeProgress.Instance.XPGained += OnXPChanged;
        MergeProgress.Instance.PlayerLevelUp += OnLevelUp;
        RefreshStatus();
    }

    private void OnDestroy()
    {
        // Removes both handlers so the MergeProgress singleton keeps no delegates pointing at a
        // destroyed display.
        MergeProgress.Instance.XPGained -= OnXPChanged;
        MergeProgress.Instance.PlayerLevelUp -= OnLevelUp;
    }

    /// <summary>
    /// Does not redraw the texts; they are redrawn only in Start and on XPGained.
    /// </summary>
    private void OnLevelUp(int level) {
        _starHitScaler.Hit(1f);
        LevelUpPopup.instance.Show(level);
    }

    private void OnXPChanged(int stars)
    {
        RefreshStatus();
        _starHitScaler.Hit(1f);
    }

    private void RefreshStatus()
    {
        // The current level's requirement is the denominator. For example, with XP 250 and a
        // requirement of 1000 the text reads "250 / 1,000" (separator depends on culture) and the
        // fill is 0.25.
        var nextLvl = EconomyManager.instance.Metadata.GetLevelStarsRequirement(MergeProgress.Instance.Level);
        _starsStatusText.text = string.Format("{0:N0} / {1:N0}", MergeProgress.Instance.XP, nextLvl);
        progressFill.fillAmount = MergeProgress.Instance.XP / (float)nextLvl;
        _currentLevelText.text = MergeProgress.Instance.Level.ToString("N0");
    }
}
