/*
 * ScriptableObject asset that holds robot entries (name, level, thumbnail) and reward thumbnails
 * keyed by RewardType. It exposes the serialized lists as they are, with no lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts._1_Merge.Meta
{
	[CreateAssetMenu]
	public class ContentData : ScriptableObject
	{
		[SerializeField] private List<RobotData> _robotsMetadata;
		[SerializeField] private List<RewardData> _rewards;

		public List<RobotData> Robots => _robotsMetadata;
		public List<RewardData> Rewards => _rewards;
	}

	[System.Serializable]
	public class RobotData
	{
		public string Name;
		public int Level;
		public Sprite Thumbnail;
	}

	[System.Serializable]
	public class RewardData
	{
		public RewardType Type;
		public Sprite Thumbnail;
	}
}
