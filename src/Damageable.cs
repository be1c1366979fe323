/*
 * Tracks hit points: Awake fills life to the starting value, and Damage lowers it, raising Damaged
 * and then Died once life reaches zero. SetMaxLife resets both the maximum and current life.
 */
using System;
using UnityEngine;

public class Damageable : MonoBehaviour
{
    [SerializeField] private float _startingLife = 100;

    private float _life;

    public event Action<Damageable> Died;
    public event Action<Damageable, float> Damaged;
    public event Action<Damageable, float> Healed;
    public event Action<Damageable> HardSet;

    public float StartingLife => _startingLife;
    public float Life => _life;
    /// <summary>
    /// For example, 25 life out of 100 gives 0.25.
    /// </summary>
    public float LifeRatio => _life / _startingLife;
    public bool IsAlive => _life > 0;
    public Vector3 LastHitVector { get; private set; }
    public float LastDamageHit { get; private set; }

    private void Awake()
    {
        _life = _startingLife;
    }

    public void SetMaxLife(float life)
    {
        _startingLife = life;
        _life = life;
        HardSet.SafeInvoke(this);
    }

    public void Damage(float amount, Vector3 hitVector)
    {
        // Damage to a dead object is ignored, so Died fires only once per life.
        if (!IsAlive)
            return;

        LastHitVector = hitVector;
        // Records the requested amount even when less life remained.
        LastDamageHit = amount;
        _life = Mathf.Max(0, _life - amount);

        Damaged.SafeInvoke(this, amount);

        if (!IsAlive)
            Died.SafeInvoke(this);
    }
}
