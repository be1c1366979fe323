/*
 * Scene singleton that looks up robot and reward display data in its ContentMetadata asset by
 * level or reward type.
 */
using System.Linq;
using Assets.Scripts._1_Merge.Meta;
using UnityEngine;

public class ContentDataManager : MonoSingleton<ContentDataManager>
{
    public ContentData ContentMetadata;

    private void Start()
    {
    }

    /// <summary>
    /// Linear scan; the first entry with a matching level wins, and the element type's default
    /// comes back when none matches.
    /// </summary>
    public RobotData GetRobotDataOfLevel(int level) =>
        ContentMetadata.Robots.FirstOrDefault(c => c.Level == level);

    public Sprite GetRewardSprite(RewardType reward) => ContentMetadata.Rewards.FirstOrDefault(c => c.Type == reward).Thumbnail;

    private void Update()
    {
    }

    protected override void InternalInit()
    {
    }


    protected override void InternalOnDestroy()
    {
    }
}
