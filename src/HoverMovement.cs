/*
 * Bobs the object along _direction around the local position it had at Start, using a sine of time
 * with amplitude _power. The offset is recomputed from the base every frame, so the motion never
 * drifts.
 */
using UnityEngine;

public class HoverMovement : MonoBehaviour
{
    [SerializeField]
    private float _speed = 1;

    [SerializeField]
    private float _power = 0.3f;

    [SerializeField]
    private Vector3 _direction;

    private Vector3 _basePos;

    void Start()
    {
        _basePos = transform.localPosition;
    }

    void Update()
    {
        transform.localPosition = _basePos + _direction * Mathf.Sin(Time.time * _speed) * _power;
    }
}
