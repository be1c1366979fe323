/*
 * Loads every MergeEnemy asset under the Resources folder "Enemies" once, in the static
 * constructor, and splits them into regular and boss lists sorted by Level. It then hands out
 * fresh instances, either at random or by level.
 */
using JellyTools.Extensions;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts._1_Merge.Enemies
{
	public static class MergeEnemyAccess
	{
		public static readonly List<MergeEnemy> RegularEnemyPrefabs = new List<MergeEnemy>();
		public static readonly List<MergeEnemy> BossEnemyPrefabs = new List<MergeEnemy>();

		public static bool IsInitiated = false;
		
		/// <summary>
		/// Runs on first access to the class, so IsInitiated is true by the time any member
		/// returns.
		/// </summary>
		static MergeEnemyAccess()
		{
			MergeEnemy[] enemies = Resources.LoadAll<MergeEnemy>("Enemies");
			RegularEnemyPrefabs.AddRange(enemies.Where(e => !e.IsBoss).OrderBy(enemy => enemy.Level));
			BossEnemyPrefabs.AddRange(enemies.Where(e => e.IsBoss).OrderBy(enemy => enemy.Level));
			IsInitiated = true;
		}
		
		public static MergeEnemy SpawnRandomEnemy()
		{
			return Object.Instantiate(RegularEnemyPrefabs.GetRandom());
		}

		public static MergeEnemy SpawnRandomBoss()
		{
			return Object.Instantiate(BossEnemyPrefabs.GetRandom());
		}
		
		/// <summary>
		/// The level is 1-based and indexes the sorted regular list directly, so levels need to run
		/// 1..n with no gaps. A level outside 1..Count returns null.
		/// </summary>
		public static MergeEnemy InstantiateEnemy(int level)
		{
			if (level < 1 || level > RegularEnemyPrefabs.Count)
			{
				return null;
			}
			
			return Object.Instantiate(RegularEnemyPrefabs[level - 1]);
		}
	}
}
