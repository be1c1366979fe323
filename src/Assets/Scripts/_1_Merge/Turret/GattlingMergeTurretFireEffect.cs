/*
 * Spins a gun barrel a little on each shot. Each Fired event adds _rotationPerShot degrees of
 * pending spin, and Update spends it at _rotationSpeed degrees per second. With the defaults one
 * shot turns 20 degrees in about 0.11 seconds, and shots that come faster queue up.
 */
using UnityEngine;

namespace Assets.Scripts._1_Merge.Turret
{
    public class GattlingMergeTurretFireEffect : MergeTurretFireEffectBase
    {
        [SerializeField] private float _rotationPerShot = 20;
        [SerializeField] private float _rotationSpeed = 180;
        [SerializeField] private Transform _barrelTransform;

        private float _rotationAmount = 0;
        
        private void Update()
        {
            BarrelRotationFx();
        }

        private void BarrelRotationFx()
        {
            if (_barrelTransform == null)
            {
                return;
            }

            if (_rotationAmount <= 0)
            {
                return;
            }

            float rotation = _rotationSpeed * Time.deltaTime;
            // Clamping keeps the last frame from turning past the pending amount.
            rotation = Mathf.Min(_rotationAmount, rotation);

            _rotationAmount -= rotation;
            _barrelTransform.Rotate(Vector3.forward, rotation);
        }

        protected override void ActivateAtActiveTarget()
        {
            _rotationAmount += _rotationPerShot;
        }
    }
}
