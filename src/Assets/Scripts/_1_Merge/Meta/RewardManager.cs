/*
 * Gold and chest rewards. A kill pays gold for the enemy's full starting life and sends a pooled
 * coin flying to the ground chest. Gold per second is estimated from inventory unit earnings
 * (which MergeEnemyManager uses to size enemy health) or from active turret damage. A
 * self-restarting coroutine drops a free chest onto a random empty button every 10–59 s.
 */
using Assets.Scripts._1_Merge.Enemies;
using Assets.Scripts._1_Merge.Turret;
using Assets.Scripts.Utils.ObjectPool;
using JellyTools.Utils;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts._1_Merge.Meta
{
	public class RewardManager : MonoSingleton<RewardManager>
	{
		[SerializeField] private int _goldPerDamage = 10;
		[SerializeField] private int _minimumTimeForChest = 10;
		[SerializeField] private int _maximumTimeForChest = 60;
		[SerializeField] private List<int> _rewardChances = new List<int>(){100, 10, 1};
		[SerializeField] private FlyingCoin _coin;

		private readonly WeightedChanceGenerator<int> _rewardLevelChanceGenerator = new WeightedChanceGenerator<int>();
		private ObjectPool<FlyingCoin> _coinsPool;

		public BigInteger GoldPerDamage => _goldPerDamage;

		protected override void InternalInit()
		{
			MonoSingleton<MergeEnemyManager>.instance.EnemyDamaged += OnEnemyDamaged;
			_coinsPool = ObjectPool<FlyingCoin>.GetOrCreatePool(_coin);

			// Weight at index i maps to reward level i + 1, so the defaults weight levels 1, 2 and
			// 3 at 100, 10 and 1.
			for (int i = 0; i < _rewardChances.Count; i++)
			{
				int chance = _rewardChances[i];
				_rewardLevelChanceGenerator.AddChance(new WeightedChance<int>(chance, i + 1));
			}

			StartCoroutine(DelayedReward());
		}

		/// <summary>
		/// Adds the rounded earnings of every inventory slot whose unit is out of its chest.
		/// </summary>
		public BigInteger GetPotentialGoldPerSecond()
		{
			BigInteger totalPotentialGold = 0;
			
			foreach (KeyValuePair<int, InventorySlotData> inventorySlot in MergeProgress.Instance.InventoryData)
			{
				if (inventorySlot.Value.IsInChest)
					continue;

				totalPotentialGold += (BigInteger) Mathf.Round(MonoSingleton<EconomyManager>.instance.GetUnitEarnings(inventorySlot.Value.Level));
			}

			return totalPotentialGold;
		}

		/// <summary>
		/// Converts each active turret's damage per second into coins and doubles the total while
		/// turbo is on.
		/// </summary>
		public BigInteger GetTotalGoldPerSecond()
		{
			BigInteger gold = 0;

			foreach (MergeTurretBase turret in MonoSingleton<TurretManager>.instance.Turrets)
			{
				if (turret.ActiveTurret == null)
					continue;
				
				gold += MonoSingleton<RewardManager>.instance.GetCoinReward(turret.ActiveTurret.DamagePerSecond);
			}

			if (MonoSingleton<TurboManager>.instance.IsDoubled)
				gold *= 2;

			return gold;
		}

		/// <summary>
		/// Rounds damage before multiplying, so 12.6 damage at 10 gold gives 13 × 10 = 130.
		/// </summary>
		public BigInteger GetCoinReward(float damage)
		{
			return (BigInteger) Mathf.Round(damage) * _goldPerDamage;
		}

		private IEnumerator DelayedReward()
		{
			// The int Random.Range excludes its maximum, so the defaults wait 10 to 59 whole
			// seconds.
			yield return new WaitForSeconds(Random.Range(_minimumTimeForChest, _maximumTimeForChest));
			var button = MonoSingleton<MergeTurretContainerUi>.instance.GetRandomEmptyButton();

			if (button != null)
			{
				if (MergeProgress.Instance.DidTutorial)
				{
					float variance = Random.value;
					int level = MonoSingleton<EconomyManager>.instance.Metadata.GetFreeChestLevel();
					// When the level is above 1, about 40% of drops move one level up or down with
					// equal odds.
					if (level > 1 && variance > 0.6f) level = Random.value < 0.5f ? level - 1 : level + 1;
					button.Set(level, true, null, true);
				}
			}

			// Each run starts the next one, so chests keep coming for as long as this object runs
			// coroutines.
			StartCoroutine(DelayedReward());
		}

		private void OnEnemyDamaged(MergeEnemy mergeEnemy, float damageAmount)
		{
			// Acts only on the hit that leaves the enemy dead. It pays for the enemy's whole
			// starting life, not for the damage amount.
			if (mergeEnemy.Damageable.IsAlive)
				return;
				
			MergeProgress.Instance.ChangeGold((BigInteger) Mathf.Round(mergeEnemy.Damageable.StartingLife * _goldPerDamage));
				
			var coin = _coinsPool.Get();

			// A null from the pool makes it fetch the pool again before retrying.
			if (coin == null)
			{
				_coinsPool = ObjectPool<FlyingCoin>.GetOrCreatePool(_coin);
				coin = _coinsPool.Get();
			}

				
			coin.Fly(mergeEnemy.transform.position, MonoSingleton<GroundChest>.instance.transform.position + Random.insideUnitSphere);
		}

		protected override void InternalOnDestroy()
		{
			// Only unsubscribes while the enemy manager instance still exists.
			if(MonoSingleton<MergeEnemyManager>.instance)
				MonoSingleton<MergeEnemyManager>.instance.EnemyDamaged -= OnEnemyDamaged;
		}
	}
}
