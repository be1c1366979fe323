/*
 * Enemy that walks back and forth along one of the paths from EnemyPathes. Its position is a 0 to
 * 1 fraction of the current path, and the path and starting end come from MergeEnemyManager's
 * current selection at spawn. Update advances the fraction and refreshes TargetLocation but never
 * moves the transform itself. At a path end, a regular enemy turns around onto the other path,
 * while a boss is handed to DismissBoss and destroyed. On death it is turned into a physics body,
 * knocked away and removed after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts._1_Merge.Enemies;
using Assets.Scripts.Generic;
using UnityEngine;

[RequireComponent(typeof(Damageable))]
public class MergeEnemy : MonoBehaviour
{
    [SerializeField] private int _level;
    [SerializeField] private float _movementSpeed = 5f;
    [SerializeField] private Transform _aimTransform;
    [SerializeField] private Transform _bodyTransform;
    [SerializeField] private Vector2 _healthBarOffset = new Vector2(0, 100);
    [SerializeField] private bool _isBoss;

    private EnemyAnimation _animator;

    /// <summary>
    /// Normalised progress along the current path: 0 is one end and 1 the other.
    /// </summary>
    private float _location;
    private bool _goingRight;
    private bool _changedPath;
    
    public bool IsBoss => _isBoss;
    public int Level => _level;
    public EnemyAnimation Animator => _animator;
    public Transform AimTransform => _aimTransform;
    public Vector3 TargetLocation;
    public int PathIndex; 
    public float Speed => _movementSpeed;

    public Damageable Damageable { get; private set; }
    public float TimeToEndPath { get; private set; }

    private void Awake()
    {
        _animator = GetComponent<EnemyAnimation>();
        Damageable = GetComponent<Damageable>();
        Damageable.Died += OnDied;

        // Going right starts at 0 and going left starts at 1, so the enemy always enters from the
        // end it walks away from.
        _location = MergeEnemyManager.instance.SelectedDirection ? 0 : 1;
        PathIndex = MergeEnemyManager.instance.SelectedPath;
        _goingRight = MergeEnemyManager.instance.SelectedDirection;
        
        SetCurrentLocation();

        // Computed before the random speed change below, so it reflects the configured speed
        // rather than this enemy's actual speed.
        TimeToEndPath = EnemyPathes.instance.Pathes[PathIndex].TotalDistance / _movementSpeed;
        // Each enemy gets between 90% and 110% of the configured speed.
        _movementSpeed *= Random.Range(0.9f, 1.1f);
    }

    private void OnDied(Damageable damageable)
    {
        // Clears any scale left by animation so the physics body starts at unit scale.
        transform.localScale = Vector3.one;

        Rigidbody rb = gameObject.AddComponent<Rigidbody>();

        // Mass follows the body's size; bosses are made four times heavier below.
        rb.mass = _animator.Body.localScale.magnitude;
        rb.drag = 1;

        if (IsBoss)
            rb.mass *= 4;

        // Impulse along the last hit direction tilted upward, scaled by damage capped at 80. A hit
        // along (1,0,0) for 100 damage gives (1,1,0) × 0.65 × 80 = (52, 52, 0).
        Vector3 forceVector = (damageable.LastHitVector + Vector3.up) * 0.65f * Mathf.Min(damageable.LastDamageHit, 80);
        
        rb.AddForce(forceVector, ForceMode.Impulse);
        // Spin in a random direction, with speed proportional to the impulse.
        rb.angularVelocity = forceVector.magnitude * Random.insideUnitSphere;
        
        Destroy(gameObject, 2);
    }

    private void Start() => HealthBarFactory.instance.Bind(Damageable, _healthBarOffset);

    private IEnumerator WaitForHealthBarFactory(Damageable damagable, Vector2 offset)
    {
        yield return new WaitUntil(() => HealthBarFactory.instance != null);
        HealthBarFactory.instance.Bind(Damageable, _healthBarOffset);
    }

    private void SetCurrentLocation()
    {
        TargetLocation = EnemyPathes.instance.Lerp(PathIndex, _location);
    }

    private void Update()
    {
        // Dead enemies stop following the path so the physics body from OnDied takes over.
        if (!Damageable.IsAlive)
            return;
        
        // Converts world distance into path fraction: speed 5 on a path 50 long at 0.02 s per
        // frame adds 0.002 per frame, about 10 seconds per pass.
        float locationDelta = (_movementSpeed * Time.deltaTime) / EnemyPathes.instance.Pathes[PathIndex].TotalDistance;
        
        _location += (_goingRight ? 1 : -1) * locationDelta;

        if (_location < 0 || _location > 1)
        {
            if (_isBoss)
            {
                print(_location);
                MergeEnemyManager.instance.DismissBoss(this);
                enabled = false;
                Destroy(gameObject, 0.1f);
                return;
            }
            
            // Clamping puts the enemy exactly on the end it reached before it turns.
            _location = Mathf.Clamp01(_location);
            _goingRight = !_goingRight;
            // Switches between path 0 and path 1; any other index becomes 0.
            PathIndex = PathIndex == 0 ? 1 : 0;
            SetCurrentLocation();
            _animator.ResetPosision();
        }
        
        SetCurrentLocation();
    }
}
