/*
 * Level-up popup singleton. Show pauses game time, prints the new level, and rebuilds the reward
 * list by comparing the previous level's data with the new one. Close undoes the pause, closes the
 * unlock camera preview and triggers the rating prompt.
 */
using Assets.Scripts._1_Merge.Meta;
using Assets.Scripts.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPopup : MonoSingleton<LevelUpPopup>
{
    [SerializeField] private TextMeshProUGUI _levelUpText;

    [SerializeField] private Transform _rewardsContainer;
    [SerializeField] private Transform _rewardSection;

    [SerializeField] private RewardBar _rewardBarPrefab;

    /// <summary>
    /// Reset to true at the start of each Show and cleared by GenerateReward; it decides whether
    /// the reward section is visible.
    /// </summary>
    private bool _theresNoRewards = true;

    public void Close()
    {
        MonoSingleton<UnlockCamera>.instance.Close();

        gameObject.SetActive(false);

        TimeManager.instance.SetPause(false);

        RateGame.instance.TriggerRating(false);
    }

    public void Show(int level)
    {
        _theresNoRewards = true;
        TimeManager.instance.SetPause(true);

        _levelUpText.text = level.ToString("N0");
        gameObject.SetActive(true);

        
        // Destroy is deferred until the end of the frame, so removing children while looping over
        // the transform does not disturb the loop.
        foreach (Transform item in _rewardsContainer.transform)
        {
            Destroy(item.gameObject);
        }
        
        PlayerLevel lastLevelData = EconomyManager.instance.Metadata.GetLevelData(level - 1);
        PlayerLevel currentLevelData = EconomyManager.instance.Metadata.GetLevelData(level);

        // A tower or slot reward appears only when the count differs from the previous level; the
        // bars carry no quantity.
        if (lastLevelData.Towers != currentLevelData.Towers)
        {
            GenerateReward(RewardType.Tower);
        }
        
        if (lastLevelData.Slots != currentLevelData.Slots)
        {
            GenerateReward(RewardType.Slot);
        }

        if (currentLevelData.GemsGiven > 0)
        {
            GenerateReward(RewardType.Gems, currentLevelData.GemsGiven);
        }

        _rewardSection.gameObject.SetActive(!_theresNoRewards);

    }

    /// <summary>
    /// Adds one reward bar to the container. Gems are credited to the player here, when the bar is
    /// generated, not when the popup closes.
    /// </summary>
    private void GenerateReward(RewardType reward, int quantity = 0)
    {
        RewardBar instance = Instantiate(_rewardBarPrefab, _rewardsContainer);
        instance.Show(reward, quantity);

        if (reward == RewardType.Gems)
        {
            MergeProgress.Instance.ChangeGems(quantity);
        }

        _theresNoRewards = false;
    }

    protected override void InternalInit()
    {
    }

    protected override void InternalOnDestroy()
    {
    }
}
