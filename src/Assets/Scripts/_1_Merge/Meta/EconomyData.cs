/*
 * ScriptableObject with unit price and player level tables. Its editor context-menu actions fill
 * in prices and level names. GetLevelData turns a 1-based player level into a fresh PlayerLevel
 * and extends the table past its last row with a fixed star step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts._1_Merge.Meta
{
	[CreateAssetMenu]
	public class EconomyData : ScriptableObject
	{
		[SerializeField] private List<UnitPrice> _unitPrices;
		[SerializeField] private List<PlayerLevel> _playerLevels;

		[SerializeField] private int _firstUnitPrice = 100;
		[SerializeField] private float _firstUnitEarningsPerSec = 4.5f;
		[SerializeField] private float _earningsIncrement = 2.1f;

		public List<PlayerLevel> PlayerLevels => _playerLevels;
		public List<UnitPrice> UnitPrices => _unitPrices;
		public float FirstUnitEarnings => _firstUnitEarningsPerSec;
		public float EarningsIncrement => _earningsIncrement;

		/// <summary>
		/// Index 0 is left untouched and index 1 gets _firstUnitPrice. Each later entry is
		/// round(previous Amount × its Increment), inherits the previous Zeros, and is then divided
		/// by 1000 (adding 3 to Zeros) until it is at most 1,000,000. For example, 800,000 × 2
		/// gives 1,600,000, which becomes 1600 with Zeros 3.
		/// </summary>
		[ContextMenu("CreatePrices")]
		public void CreatePrices()
		{
			_unitPrices[1].Price.Amount = _firstUnitPrice;

			for (int i = 2; i < _unitPrices.Count; i++)
			{
				_unitPrices[i].Price.Amount = Mathf.RoundToInt(_unitPrices[i - 1].Price.Amount * _unitPrices[i].Increment);
				_unitPrices[i].Price.Zeros = _unitPrices[i - 1].Price.Zeros;

				while (_unitPrices[i].Price.Amount > 1000000)
				{
					_unitPrices[i].Price.Amount /= 1000;
					_unitPrices[i].Price.Zeros += 3;
				}

				_unitPrices[i].LevelName = "Level " + i;
			}
		}

		[ContextMenu("NameLevels")]
		public void NameLevels()
		{
			for (int i = 0; i < _playerLevels.Count; i++)
			{
				_playerLevels[i].Name = "Level " + (i + 1);
			}
		}


		/// <summary>
		/// Indexes the unit price list directly by HighestUpgradeLevel, so that level has to be a
		/// valid index into the list.
		/// </summary>
		public int GetFreeChestLevel()
		{
			return _unitPrices[MergeProgress.Instance.HighestUpgradeLevel].FreeChestLevel;
		}

		public int GetLevelStarsRequirement(int level)
		{
			return GetLevelData(level).StarsRequirement;
		}

		/// <summary>
		/// The level is 1-based and must be at least 1, because 0 would give index -1. Levels
		/// beyond the table reuse the last row's slots and towers. The returned object is new, so
		/// changing it leaves the asset alone, and its Name is not copied.
		/// </summary>
		public PlayerLevel GetLevelData(int level)
		{
			PlayerLevel data = new PlayerLevel();
			data.GemsGiven = PlayerLevels[Mathf.Min(_playerLevels.Count - 1, level - 1)].GemsGiven;
			data.StarsRequirement = PlayerLevels[Mathf.Min(_playerLevels.Count - 1, level - 1)].StarsRequirement;
			data.Slots = PlayerLevels[Mathf.Min(_playerLevels.Count - 1, level - 1)].Slots;
			data.Towers = PlayerLevels[Mathf.Min(_playerLevels.Count - 1, level - 1)].Towers;

			// Past the table, stars rise by 50 per extra level and gems alternate: 6 on odd levels
			// and 0 on even ones. With 20 rows whose last requirement is 400, level 23 needs 550
			// stars and gives 6 gems.
			if (level > _playerLevels.Count)
			{
				int levelsOverMax = level - _playerLevels.Count;
				Debug.Log(levelsOverMax + "hahahaha " + PlayerLevels[_playerLevels.Count - 1].StarsRequirement);
				data.StarsRequirement = PlayerLevels[PlayerLevels.Count - 1].StarsRequirement + levelsOverMax * 50;
				Debug.Log(levelsOverMax + "hohoho " + data.StarsRequirement);
				data.GemsGiven = level % 2 == 0 ? 0 : 6;
			}

			return data;
		}
	}

	[System.Serializable]
	public class UnitPrice
	{
		public Price Price;
		public float Increment;
		public int GemPrice;
		public int FreeChestLevel;
		public string LevelName = "Group ";
	}

	/// <summary>
	/// Per CreatePrices, the value reads as Amount followed by Zeros decimal zeros.
	/// </summary>
	[System.Serializable]
	public class Price
	{
		public int Amount;
		public int Zeros;
	}

	[System.Serializable]
	public class PlayerLevel
	{
		public string Name;
		public int StarsRequirement;
		[Space]
		public int Slots;
		public int Towers;
		public int GemsGiven;
	}
}
