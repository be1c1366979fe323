using UnityEngine;

namespace Assets.Scripts.Generic
{
    public class EnemyPathes : MonoSingleton<EnemyPathes>
    {
        [SerializeField] private EnemyPath[] _pathes;

        public EnemyPath[] Pathes => _pathes;

        public Vector3 Lerp(int pathIndex, float t)
        {
            return _pathes[pathIndex].Lerp(t);
        }

        protected override void InternalInit()
        {
        }

        protected override void InternalOnDestroy()
        {
        }
    }
}
