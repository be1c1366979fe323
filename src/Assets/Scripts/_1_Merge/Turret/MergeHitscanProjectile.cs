/*
 * Moves a projectile in a straight line toward where its target stood when fired. Setup runs after
 * FireAt has placed the projectile at the spawn point, and it sets the lifetime to distance over
 * speed, so the projectile is recycled on arrival: 25 units at speed 50 last 0.5 seconds.
 */
using UnityEngine;

namespace Assets.Scripts._1_Merge.Turret
{
    public class MergeHitscanProjectile : MergeProjectileBase
    {
        [SerializeField] private float _speed = 50;

        private float _remainingLifetime;
        private Vector3 _direction;

        private void Update()
        {
            transform.position += _direction * (Time.deltaTime * _speed);
            _remainingLifetime -= Time.deltaTime;

            if (_remainingLifetime <= 0)
            {
                Recycle();
            }
        }
        
        protected override void Setup()
        {
            Vector3 difference = TargetTransform.position - FiringTurret.ProjectileSpawnTransform.position;
            _direction = transform.forward = difference.normalized;
            _remainingLifetime = difference.magnitude / _speed;
        }
    }
}
