/*
 * Saved state of one inventory slot. Opt-in JSON serialization writes only the four marked fields.
 * Slots with IsInChest set are skipped by RewardManager's potential-gold sum.
 */
using Newtonsoft.Json;

namespace Assets.Scripts._1_Merge.Meta
{
	[JsonObject(MemberSerialization.OptIn)]
	public struct InventorySlotData
	{
		[JsonProperty] public int Level;
		[JsonProperty] public bool IsAvailable;
		[JsonProperty] public string TurretId;
		[JsonProperty] public bool IsInChest;

		public InventorySlotData(int level, bool isAvailable, string turretId, bool isInChest)
		{
			this.Level = level;
			this.IsAvailable = isAvailable;
			this.TurretId = turretId;
			this.IsInChest = isInChest;
		}

		/// <summary>
		/// Builds a slot that is still in a chest with no turret attached; it is available only
		/// when level is above 0.
		/// </summary>
		public InventorySlotData(int level)
		{
			this.Level = level;
			this.IsAvailable = level > 0;
			this.TurretId = null;
			this.IsInChest = true;
		}
	}
}
