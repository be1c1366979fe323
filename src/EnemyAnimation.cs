/*
 * Makes the visual follow MergeEnemy's target location. In each LateUpdate it turns toward the
 * direction the location moved since the last frame, then snaps onto it. Hide shrinks the body to
 * nothing.
 */
using UnityEngine;

public class EnemyAnimation : MonoBehaviour
{
    [SerializeField] private Transform _body;
    [SerializeField] private float _turnSpeed = 10f;
    [SerializeField] private float _hideTime = 0.4f;

    private MergeEnemy _enemy;

    public Transform Body => _body;

    private void Awake()
    {
        _enemy = GetComponent<MergeEnemy>();
        ResetPosision();
    }

    private void Start()
    {
        ResetPosision();
    }

    private void LateUpdate()
    {
        // Dead enemies stop following and turning.
        if (!_enemy.Damageable.IsAlive)
            return;

        Vector3 direction = _enemy.TargetLocation - transform.position;
        direction.y = 0;

        // Skips near-zero moves, which give LookRotation no direction. A Slerp factor of 10 ×
        // 0.016 closes about 16% of the remaining angle per frame.
        if (direction.sqrMagnitude > 0.0001f)
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), _turnSpeed * Time.deltaTime);

        transform.position = _enemy.TargetLocation;
    }

    public void ResetPosision()
    {
        transform.position = _enemy.TargetLocation;
    }

    public void Hide()
    {
        LeanTween.cancel(_body.gameObject);
        LeanTween.scale(_body.gameObject, Vector3.zero, _hideTime).setEaseInCubic();
    }
}
