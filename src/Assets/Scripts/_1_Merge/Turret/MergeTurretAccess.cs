/*
 * Loads every MergeTurret prefab in the Resources folder "Turrets" once, in the static
 * constructor, sorted by Level so that level n sits at index n - 1. The same pass records the
 * shortest cooldown and the highest per-shot power among them, which MergeRecordPopup uses as the
 * full marks for its stat bars. Calling Init at load runs the static constructor before first use.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts._1_Merge.Turret
{
    public static class MergeTurretAccess
    {
        public static float ShortestTurretCooldown { get; }
        public static float HighestTurretPower { get; }
        private static readonly List<MergeTurret> _turretPrefabs;
        public static readonly IReadOnlyList<MergeTurret> TurretPrefabs;

        [RuntimeInitializeOnLoadMethod]
        private static void Init()
        {
            Debug.Log("Merge turret access initialized.");
        }

        static MergeTurretAccess()
        {
            _turretPrefabs = new List<MergeTurret>();
            // The public list wraps the private one, so callers can read the loaded prefabs but
            // cannot change them.
            TurretPrefabs = new ReadOnlyCollection<MergeTurret>(_turretPrefabs);

            _turretPrefabs.AddRange(
                from turret in Resources.LoadAll<MergeTurret>("Turrets")
                orderby turret.Level
                select turret);

            foreach (MergeTurret turret in _turretPrefabs)
            {
                float cooldown = turret.GetComponent<Cooldown>().CooldownTime;

                // 0 stands for "not set yet".
                if (ShortestTurretCooldown == 0 || cooldown <= ShortestTurretCooldown)
                {
                    ShortestTurretCooldown = cooldown;
                }

                // Damage per shot: 10 per second with a 0.5-second cooldown gives 5. Prefab assets
                // have not run Awake, so this uses the inspector DPS.
                float power = (turret.DamagePerSecond * cooldown);

                if (HighestTurretPower == 0 || HighestTurretPower <= power)
                {
                    HighestTurretPower = power;
                }
            }
        }

        public static MergeTurret InstantiateTurret(int level)
        {
            // Valid levels run from 1 to the prefab count, and anything else yields null; the
            // index lookup assumes the levels run from 1 without gaps.
            if (level < 1 || level > _turretPrefabs.Count)
            {
                return null;
            }

            return Object.Instantiate(_turretPrefabs[level - 1]);
        }

        public static MergeTurret GetTurretPrefab(int level)
        {
            if (level < 1 || level > _turretPrefabs.Count)
            {
                return null;
            }
            
            return _turretPrefabs[level - 1];
        }
    }
}
