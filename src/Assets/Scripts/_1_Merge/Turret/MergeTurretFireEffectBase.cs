/*
 * Base for visuals that react to each turret shot: in Awake it finds the MergeTurret on the same
 * object and subscribes to Fired, forwarding every event to ActivateAtActiveTarget.
 */
using UnityEngine;

namespace Assets.Scripts._1_Merge.Turret
{
    [RequireComponent(typeof(MergeTurret))]
    public abstract class MergeTurretFireEffectBase : MonoBehaviour
    {
        protected MergeTurret Turret { get; private set; }

        private void Awake()
        {
            Turret =  GetComponent<MergeTurret>();
            Turret.Fired += OnFired;
        }

        private void OnFired()
        {
            ActivateAtActiveTarget();
        }

        protected abstract void ActivateAtActiveTarget();
    }
}
