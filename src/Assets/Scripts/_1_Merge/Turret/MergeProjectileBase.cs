/*
 * Common lifecycle for pooled turret projectiles. FireAt records the shooter and the target, moves
 * to the turret's current spawn point and lets the subclass compute its path in Setup. Only then
 * does it enable the component, so Update never runs unconfigured; ResetObject clears the
 * references and disables it again on return to the pool.
 */
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts._1_Merge.Turret
{
    public abstract class MergeProjectileBase : PoolableMonoBehaviour<MergeProjectileBase>
    {
        protected MergeTurret FiringTurret { get; private set; }
        protected MergeEnemy TargetEnemy { get; private set; }
        protected Transform TargetTransform { get; private set; }

        public void FireAt(MergeTurret firingTurret, MergeEnemy target)
        {
            FiringTurret = firingTurret;
            TargetEnemy  = target;
            TargetTransform = target.transform;

            transform.position = firingTurret.ProjectileSpawnTransform.position;
            print("Woob");
            Setup();
            enabled = true;
        }

        protected abstract void Setup();

        protected override void ResetObject()
        {
            FiringTurret    = null;
            TargetEnemy     = null;
            TargetTransform = null;
            enabled         = false;
        }
    }
}
