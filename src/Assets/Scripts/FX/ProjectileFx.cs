using UnityEngine;

namespace Assets.Scripts.FX
{
    public class ProjectileFx : ProjectileFxBase
    {
        [SerializeField] private float _arcHeight = 0.5f;

        private Vector3 _from;
        private Vector3 _to;
        private Transform _target;
        private Damageable _damageable;
        private float _damage;
        private bool _isSlerped;
        private AnimationCurve _curve;
        private float _duration;
        private float _elapsed;
        private bool _isFlying;

        public override void Fire(Vector3 from, Vector3 to, Transform target, Damageable damageable, float damage,
                                  bool isSlerped, float speed, AnimationCurve curve)
        {
            _from = from;
            _to = to;
            _target = target;
            _damageable = damageable;
            _damage = damage;
            _isSlerped = isSlerped;
            _curve = curve;
            _duration = Vector3.Distance(from, to) / speed;
            _elapsed = 0;
            _isFlying = true;
            transform.position = from;
        }

        private void Update()
        {
            if (!_isFlying)
                return;

            if (_target != null)
                _to = _target.position;

            _elapsed += Time.deltaTime;
            float t = _duration > 0 ? Mathf.Clamp01(_elapsed / _duration) : 1;
            float progress = _curve != null ? _curve.Evaluate(t) : t;

            Vector3 position = _isSlerped ? Arc(progress) : Vector3.LerpUnclamped(_from, _to, progress);
            Vector3 step = position - transform.position;
            if (step.sqrMagnitude > 0)
                transform.forward = step;
            transform.position = position;

            if (t >= 1)
                Hit();
        }

        private Vector3 Arc(float progress)
        {
            Vector3 center = (_from + _to) * 0.5f + Vector3.down * (_arcHeight * Vector3.Distance(_from, _to));
            return center + Vector3.Slerp(_from - center, _to - center, progress);
        }

        private void Hit()
        {
            _isFlying = false;

            if (_damageable != null && _damageable.IsAlive)
                _damageable.Damage(_damage, (_to - _from).normalized);

            Recycle();
        }

        protected override void ResetObject()
        {
            _isFlying = false;
            _target = null;
            _damageable = null;
            _curve = null;
        }
    }
}
