using UnityEngine;

namespace Assets.Game.Scripts.UI
{
    public class HitScaler : MonoBehaviour
    {
        [SerializeField] private float _bumpPerPower = 0.2f;
        [SerializeField] private float _duration = 0.3f;

        public void Hit(float power)
        {
            GenericAnimations.ScaleBump(gameObject, 1 + _bumpPerPower * power, _duration);
        }
    }
}
