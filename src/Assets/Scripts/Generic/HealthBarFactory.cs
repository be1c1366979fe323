/*
 * Hands out pooled health bars: InternalInit fetches the pool shared for this prefab, and each
 * Bind takes a bar from it and attaches it to a damageable.
 */
using Assets.Scripts.Utils.ObjectPool;
using UnityEngine;

namespace Assets.Scripts.Generic
{
    public class HealthBarFactory : MonoSingleton<HealthBarFactory>
    {
        [SerializeField] private HealthBar _healthBarPrefab;

        private ObjectPool<HealthBar> _pool;

        public void Bind(Damageable damageable, Vector2 offset)
        {
            HealthBar healthBar = _pool.Get();
            // Passing false keeps the bar's local position and scale instead of its world
            // placement.
            healthBar.transform.SetParent(transform, false);
            healthBar.Bind(damageable, offset);
        }

        protected override void InternalInit()
        {
            _pool = ObjectPool<HealthBar>.GetOrCreatePool(_healthBarPrefab);
        }

        protected override void InternalOnDestroy()
        {
        }
    }
}
