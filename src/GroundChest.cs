/*
 * Bumps the chest's scale as coins come in: a 1.05 factor while a coin is on its way and 1.15 when
 * it arrives, each over 0.3 s by default.
 */
using UnityEngine;

public class GroundChest : MonoSingleton<GroundChest>
{
    [SerializeField] private float _arrivingBump = 1.05f;
    [SerializeField] private float _arrivedBump = 1.15f;
    [SerializeField] private float _bumpTime = 0.3f;

    public void CoinArriving()
    {
        GenericAnimations.ScaleBump(gameObject, _arrivingBump, _bumpTime);
    }

    public void CoinArrived()
    {
        GenericAnimations.ScaleBump(gameObject, _arrivedBump, _bumpTime);
    }

    protected override void InternalInit()
    {
    }

    protected override void InternalOnDestroy()
    {
    }
}
