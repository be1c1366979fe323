/*
 * Controls which towers are shown, based on the player's level. At startup it records every tower
 * in the scene and hides those whose Index exceeds the level's tower count. On a level-up that
 * changes the count, it drops the matching tower in from above. Any tower's active level change
 * refreshes gold per second and raises UnitPlacedOnTower.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts._1_Merge.Turret
{
	public class TurretManager : MonoSingleton<TurretManager>
	{
		public static event Action UnitPlacedOnTower;
		private List<MergeTurretBase> _turrets;
		private int _currentTowersAmount;

		public IReadOnlyList<MergeTurretBase> Turrets { get; private set; }

		private static void OnActiveLevelChanged(int level)
		{
			MonoSingleton<Assets.Scripts.UI.Merge.CurrencyDisplay>.instance.UpdateGoldPerSecond();
			AnimationUtils.SafeInvoke(UnitPlacedOnTower);
		}

		/// <summary>
		/// Matches against each tower's GameObject name.
		/// </summary>
		public MergeTurretBase GetTurretById(string id)
		{
			return _turrets.FirstOrDefault(t => t.name == id);
		}

		protected override void InternalInit()
		{
			// FindObjectsOfType skips inactive objects, so the list has to be captured before the
			// towers are hidden below. The list keeps hidden towers so they can be revealed later.
			_turrets = FindObjectsOfType<MergeTurretBase>().ToList();
			Turrets = new System.Collections.ObjectModel.ReadOnlyCollection<MergeTurretBase>(_turrets);
			MergeProgress.Instance.PlayerLevelUp += OnLevelUp;

			foreach (MergeTurretBase turret in _turrets)
			{
				turret.ActiveLevelChanged += OnActiveLevelChanged;
			}

			UpdateTowersAmountByCurrentLevel();
		}

		private void OnLevelUp(int level)
		{
			int newTowersAmount = MonoSingleton<EconomyManager>.instance.Metadata.GetLevelData(level).Towers;

			// Passes the new count as the index, so going from 3 to 4 towers reveals the tower
			// with Index 4.
			if (newTowersAmount != _currentTowersAmount) 
				UnlockNewTower(newTowersAmount);

			_currentTowersAmount = newTowersAmount;
		}

		private void UnlockNewTower(int towerIndex)
		{
			StartCoroutine(DelayedAppearFX(towerIndex));
		}

		/// <summary>
		/// A tower with the given Index must exist. After 0.5 s the tower is raised 20 units,
		/// activated and eased down over 0.3 s, and Appear runs once the drop has finished.
		/// </summary>
		private IEnumerator DelayedAppearFX(int towerIndex)
		{
			yield return new WaitForSeconds(0.5f);
			MergeTurretBase turret = _turrets.FirstOrDefault(c => c.Index == towerIndex);
			float targetY = turret.transform.position.y;
			turret.transform.position += Vector3.up * 20;
			turret.gameObject.SetActive(true);
			LeanTween.moveY(turret.gameObject, targetY, 0.3f).setEaseInCubic();
			yield return new WaitForSeconds(0.3f);
			turret.Appear();
		}

		private void UpdateTowersAmountByCurrentLevel()
		{
			_currentTowersAmount = MonoSingleton<EconomyManager>.instance.Metadata.GetLevelData(MergeProgress.Instance.Level).Towers;

			for (var t = 0; t < _turrets.Count; t++)
			{
				// Index is treated as 1-based: a count of 3 keeps Index 1 to 3 active.
				if (_turrets[t].Index <= _currentTowersAmount) 
					continue;
				
				_turrets[t].gameObject.SetActive(false);
			}
		}

		protected override void InternalOnDestroy()
		{
			MergeProgress.Instance.PlayerLevelUp -= OnLevelUp;
		}
	}
}
