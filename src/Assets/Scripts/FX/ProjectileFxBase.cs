using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.FX
{
    public abstract class ProjectileFxBase : PoolableMonoBehaviour<ProjectileFxBase>
    {
        public abstract void Fire(Vector3 from, Vector3 to, Transform target, Damageable damageable, float damage,
                                  bool isSlerped, float speed, AnimationCurve curve);
    }
}
