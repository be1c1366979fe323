using System;
using UnityEngine;

namespace Assets.Scripts.Generic
{
    [Serializable]
    public class EnemyPath
    {
        [SerializeField] private Transform[] _waypoints;

        public float TotalDistance
        {
            get
            {
                float distance = 0;
                for (int i = 1; i < _waypoints.Length; i++)
                    distance += Vector3.Distance(_waypoints[i - 1].position, _waypoints[i].position);
                return distance;
            }
        }

        public Vector3 Lerp(float t)
        {
            float remaining = Mathf.Clamp01(t) * TotalDistance;

            for (int i = 1; i < _waypoints.Length; i++)
            {
                Vector3 from = _waypoints[i - 1].position;
                Vector3 to = _waypoints[i].position;
                float segment = Vector3.Distance(from, to);

                if (remaining <= segment && segment > 0)
                    return Vector3.Lerp(from, to, remaining / segment);

                remaining -= segment;
            }

            return _waypoints[_waypoints.Length - 1].position;
        }
    }
}
