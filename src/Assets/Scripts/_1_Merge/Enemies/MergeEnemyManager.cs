/*
 * Runs enemy waves and boss fights. After a 0.3 s start delay, a spawn coroutine picks an enemy
 * group, path and difficulty, then keeps the number of live enemies topped up to a target. Each
 * death lowers both the wave counter and the kill counter toward a boss. When the wave counter
 * reaches zero outside a boss fight, a new wave starts and the saved wave number rises. SummonBoss
 * replaces all live enemies with a boss, and the boss's death or dismissal resets the kill counter
 * and restarts waves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts._1_Merge.Meta;
using JellyTools.Extensions;
using UnityEngine;

namespace Assets.Scripts._1_Merge.Enemies
{
	public class MergeEnemyManager : MonoSingleton<MergeEnemyManager>
	{
		[SerializeField] private int _enemiesPerWave = 10;
		[SerializeField] private int _maxEnemiesPerWave = 20;
		[SerializeField] private float _minimumRandomSpawnDelay = 0.3f;
		[SerializeField] private float _maximumRandomSpawnDelay = 1f;
		[SerializeField] private float _healthMultiplierPerWave = 0.15f;
		[SerializeField] private int _killsForBoss = 50;

		public int RemainingWaveEnemies { get; private set; }
		public int WaveEnemiesToSpawn { get; private set; }
		public int KillsForBoss => _killsForBoss;

		public event Action<MergeEnemy, float> EnemyDamaged;
		public event Action<int> RemainingEnemyCountChanged;
		public event Action<bool> BossLevelStateChanged;

		private int _selectedGroup;
		private int _currentWaveAmount;
		private int _currentDifficulty;
		
		public int SelectedPath;
		public bool SelectedDirection;

		private int _spawnedEnemies = 0;
		private readonly List<MergeEnemy> _enemies = new List<MergeEnemy>();
		/// <summary>
		/// Read-only view over _enemies. It is created in InternalInit and is null before then.
		/// </summary>
		public IReadOnlyList<MergeEnemy> Enemies;

		private Coroutine _spawnCoroutine;
		public bool _isInBossFight = false;

		protected override void InternalInit()
		{
			Enemies = new System.Collections.ObjectModel.ReadOnlyCollection<MergeEnemy>(_enemies);
			StartCoroutine(DelayedStart());
		}

		private IEnumerator DelayedStart()
		{
			yield return new WaitForSeconds(0.3f);
			SpawnWave();
			RemainingWaveEnemies = _killsForBoss;
			AnimationUtils.SafeInvoke(RemainingEnemyCountChanged, RemainingWaveEnemies);
		}

		/// <summary>
		/// Starts the spawn loop. Callers stop any previous loop with StopWave first so that two
		/// loops never spawn at once.
		/// </summary>
		public void SpawnWave()
		{
			_spawnCoroutine = StartCoroutine(SpawnWaveDelayed());
			_spawnedEnemies = 0;
		}

		private IEnumerator SpawnWaveDelayed()
		{
			yield return new WaitForSeconds(0.3f);
			int selected = 0;

			do
			{
				// The int Random.Range excludes its maximum. If the highest regular level is 8 and
				// the player level is 3, the maximum is min(8, 5) = 5 and the pick is 1..4. The
				// do-while rerolls until the group differs from the previous wave's group.
				selected = UnityEngine.Random.Range(1, Mathf.Min(MergeEnemyAccess.RegularEnemyPrefabs.Last().Level, MergeProgress.Instance.Level + 2));
			}
			while (_selectedGroup == selected);

			_selectedGroup = selected;
			// The direction alternates each wave.
			SelectedDirection = !SelectedDirection;
			SelectedPath = UnityEngine.Random.Range(0, 2);
			// Picks 1..4. This becomes the healthDivision for every enemy in the wave.
			_currentDifficulty = UnityEngine.Random.Range(1, 5);

			float speed = MergeEnemyAccess.RegularEnemyPrefabs.Find(c => c.Level == _selectedGroup).Speed;
			// The count starts at _enemiesPerWave plus the floored wave number, capped at
			// _maxEnemiesPerWave. It is then scaled by speed divided by a random 5..13 and floored
			// at _enemiesPerWave. With the defaults at wave 4 that is 14; with speed 6 and a
			// divisor of 7 it becomes round(12) = 12, and max(10, 12) = 12.
			WaveEnemiesToSpawn = Mathf.Min(_enemiesPerWave + Mathf.FloorToInt(MergeProgress.Instance.Wave),
				_maxEnemiesPerWave);

			WaveEnemiesToSpawn = Mathf.Max(_enemiesPerWave, Mathf.RoundToInt(WaveEnemiesToSpawn * speed / UnityEngine.Random.Range(5, 14)));
			_currentWaveAmount = WaveEnemiesToSpawn;

			float delay = UnityEngine.Random.Range(_minimumRandomSpawnDelay, _maximumRandomSpawnDelay);
			
			// The loop never ends on its own; StopWave ends it. It caps live enemies at the
			// target, so an enemy that dies is replaced until the wave's death count runs out.
			while (true)
			{
				if(Enemies.Count < WaveEnemiesToSpawn)
					SpawnEnemy();
				
				yield return new WaitForSeconds(delay);
			}
		}

		/// <summary>
		/// During a boss fight this returns before anything is created or counted.
		/// </summary>
		private void SpawnEnemy()
		{
			if (_isInBossFight)
				return;
			
			MergeEnemy enemy = MergeEnemyAccess.InstantiateEnemy(_selectedGroup);
			
			_enemies.Add(enemy);		
			SetEnemyHealthAccordingToWave(enemy, _currentDifficulty);
			_spawnedEnemies++;
			
			enemy.transform.SetParent(transform);
			enemy.Damageable.Died += OnWaveEnemyDied;
			enemy.Damageable.Damaged += OnEnemyDamaged;
		}

		private IEnumerator WaiForEnemyAccess()
		{
			yield return new WaitUntil(() => MergeEnemyAccess.IsInitiated);
			SpawnEnemy();
		}

		private void OnEnemyDamaged(Damageable damageable, float damageAmount)
		{
			ActionExtensions.SafeInvoke(EnemyDamaged, damageable.GetComponent<MergeEnemy>(), damageAmount, true);
		}

		private void OnWaveEnemyDied(Damageable damageable)
		{
			_enemies.Remove(damageable.GetComponent<MergeEnemy>());
			_currentWaveAmount--;

			// The counter stops at 0. Reaching 0 does not start a boss here; SummonBoss does that.
			if (RemainingWaveEnemies > 0)
			{
				RemainingWaveEnemies = Mathf.Clamp(RemainingWaveEnemies - 1, 0, _killsForBoss);
				AnimationUtils.SafeInvoke(RemainingEnemyCountChanged, RemainingWaveEnemies);
			}

			// StopWave runs before SpawnWave, so the old loop cannot keep spawning alongside the
			// new one.
			if (_currentWaveAmount == 0 && !_isInBossFight)
			{	
				StopWave();
				SpawnWave();
				MergeProgress.Instance.IncreaseWave();
			}
		}

		private void StopWave()
		{
			if (_spawnCoroutine != null)
			{
				StopCoroutine(_spawnCoroutine);
				_spawnCoroutine = null;
			}
		}

		private void SpawnBoss()
		{
			StopWave();

			// Each regular enemy plays its hide animation and is destroyed 1 s later, which gives
			// the animation time to play.
			foreach (MergeEnemy enemy in _enemies)
			{
				enemy.Animator.Hide();
				Destroy(enemy.gameObject, 1f);
			}
			
			_enemies.Clear();
			MergeEnemy boss = MergeEnemyAccess.SpawnRandomBoss();
			_enemies.Add(boss);

			
			_isInBossFight = true;
			AnimationUtils.SafeInvoke(BossLevelStateChanged, true);
			SetEnemyHealthAccordingToWave(boss);

			boss.transform.SetParent(transform);

			boss.Damageable.Died += OnBossDied;
			boss.Damageable.Damaged += OnEnemyDamaged;
		}

		/// <summary>
		/// Ends the boss fight without the IncreaseWave call that OnBossDied makes, resets the kill
		/// counter and restarts waves.
		/// </summary>
		public void DismissBoss(MergeEnemy boss)
		{
			AnimationUtils.SafeInvoke(BossLevelStateChanged, false);
			_enemies.Remove(boss);
			RemainingWaveEnemies = _killsForBoss;
			AnimationUtils.SafeInvoke(RemainingEnemyCountChanged, RemainingWaveEnemies);
			
			_isInBossFight = false;
			SpawnWave();
		}
		
		/// <summary>
		/// Health is the round of gold per second (at least 4) times the rounded TimeToEndPath,
		/// divided by WaveEnemiesToSpawn × healthDivision (or by 1 for a boss). A random 60–100% of
		/// that is taken, or 60–110% for a boss. For example, 20 gold/s, a path time of 9.6 and 12
		/// enemies with division 2 give 200 / 24 ≈ 8.3, then 5.0..8.3, then a rounded value.
		/// </summary>
		private void SetEnemyHealthAccordingToWave(MergeEnemy enemy, int healthDivision = 2)
		{
			float gold = Mathf.Max(4, (float)MonoSingleton<RewardManager>.instance.GetPotentialGoldPerSecond());
			int enemiesSpawned = enemy.IsBoss ? 1 : WaveEnemiesToSpawn * healthDivision;
			float health = Mathf.Round(gold * Mathf.Round(enemy.TimeToEndPath)) / enemiesSpawned;
			
			health = Mathf.Round(UnityEngine.Random.Range(health * 0.6f, health * (enemy.IsBoss ? 1.1f : 1f)));
			enemy.Damageable.SetMaxLife(health);
		}

		private void OnBossDied(Damageable damageable)
		{
			MergeProgress.Instance.IncreaseWave();
			AnimationUtils.SafeInvoke(BossLevelStateChanged, false);
			_enemies.Remove(damageable.GetComponent<MergeEnemy>());
			
			_isInBossFight = false;
			SpawnWave();

			TimeManager.instance.SlowMoAndBack();
				
			RemainingWaveEnemies = _killsForBoss;
			AnimationUtils.SafeInvoke(RemainingEnemyCountChanged, RemainingWaveEnemies);
		}

		protected override void InternalOnDestroy()
		{
		}

		public void SummonBoss()
		{
			SpawnBoss();
		}
	}
}
