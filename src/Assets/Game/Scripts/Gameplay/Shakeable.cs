using System.Collections;
using UnityEngine;

namespace Assets.Game.Scripts.Gameplay
{
    public class Shakeable : MonoSingleton<Shakeable>
    {
        [SerializeField] private float _duration = 0.3f;

        private Vector3 _restPosition;
        private Coroutine _shakeCoroutine;

        public void Shake(float force)
        {
            if (_shakeCoroutine != null)
                StopCoroutine(_shakeCoroutine);

            _shakeCoroutine = StartCoroutine(ShakeRoutine(force));
        }

        private IEnumerator ShakeRoutine(float force)
        {
            for (float time = 0; time < _duration; time += Time.unscaledDeltaTime)
            {
                transform.localPosition = _restPosition + Random.insideUnitSphere * (force * (1 - time / _duration));
                yield return null;
            }

            transform.localPosition = _restPosition;
            _shakeCoroutine = null;
        }

        protected override void InternalInit()
        {
            _restPosition = transform.localPosition;
        }

        protected override void InternalOnDestroy()
        {
        }
    }
}
