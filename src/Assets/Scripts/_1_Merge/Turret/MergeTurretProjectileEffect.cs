/*
 * Launches a pooled projectile for each turret shot. The pool for _projectile is fetched in Start.
 * On each Fired event a projectile is taken and fired from the turret's current spawn point at the
 * targeted enemy's aim transform, carrying one shot's damage. When Get returns nothing, the pool
 * is fetched again and asked once more.
 */
using Assets.Scripts.FX;
using Assets.Scripts.Utils.ObjectPool;
using UnityEngine;

namespace Assets.Scripts._1_Merge.Turret
{
    public class MergeTurretProjectileEffect : MergeTurretFireEffectBase
    {
        [SerializeField] private ProjectileFx _projectile;
        [SerializeField] private float _projectileSpeed = 50;
        [SerializeField] private bool  _isSlerped       = false;
        [SerializeField] private AnimationCurve _progressionCurve;
        ObjectPool<ProjectileFxBase> _pool;
        
        private void Start()
        {
            _pool = ObjectPool<ProjectileFxBase>.GetOrCreatePool(_projectile);
        }

        protected override void ActivateAtActiveTarget()
        {
            ProjectileFxBase projectile = _pool.Get();

            if (projectile == null)
            {
                _pool = ObjectPool<ProjectileFxBase>.GetOrCreatePool(_projectile);
                projectile = _pool.Get();
            }

            Weapon[] spawnTransforms = Turret.Weapons;
            // One shot's damage is DPS times cooldown: 10 per second with a 0.5-second cooldown
            // gives 5.
            float    damage          = Turret.DamagePerSecond * Turret.Cooldown.CooldownTime;

            if (Turret.IsSerialShooting)
            {
                projectile.Fire(Turret.ProjectileSpawnTransform.position, Turret.TargetedEnemy.AimTransform.position,
                                Turret.TargetedEnemy.AimTransform, Turret.TargetedEnemy.Damageable, damage, _isSlerped,
                                _projectileSpeed, _progressionCurve);
            }
            else
            {
                // In volley mode that damage is split across the weapons: 5 over two weapons is
                // 2.5 each.
                damage /= spawnTransforms.Length;
                foreach (Weapon weapon in spawnTransforms)
                {
                    projectile.Fire(Turret.ProjectileSpawnTransform.position, Turret.TargetedEnemy.AimTransform.position,
                                    Turret.TargetedEnemy.AimTransform, Turret.TargetedEnemy.Damageable, damage, _isSlerped,
                                    _projectileSpeed, _progressionCurve);
                }
            }
        }
    }
}
