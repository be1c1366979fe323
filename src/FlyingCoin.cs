/*
 * A pooled coin that flies from one point to another, plays the coin sound and arcs up and back
 * down. It then tells the GroundChest, first that it is arriving and then that it has arrived, and
 * returns itself to the pool.
 */
using Assets.Scripts.Utils;
using System.Collections;
using UnityEngine;

public class FlyingCoin : PoolableMonoBehaviour<FlyingCoin>
{
    [SerializeField]
    private float _flySpeed = 0.4f;

    [SerializeField]
    private float _flyHeight = 15;

    private float _flyTime;

    protected override void ResetObject()
    {
    }

    public void Fly(Vector3 from, Vector3 to)
    {
        SoundPlayer.instance.PlaySoundByType(SoundType.Coin, SoundChannel.Coins);
        transform.position = from;
        // Flight time grows with distance: at 0.4 s per unit, a 10-unit flight takes 4 s.
        _flyTime = _flySpeed * Vector3.Distance(from, to);

        // A pooled coin may still carry tweens from its last flight, so they are cancelled before
        // new ones start.
        LeanTween.cancel(gameObject);

        LeanTween.move(gameObject, to, _flyTime)
            .setEaseInCirc();

        // One ping-pong loop: the coin rises toward local Y _flyHeight over the first half of the
        // flight and comes back over the second half.
        LeanTween.moveLocalY(gameObject, _flyHeight, _flyTime * 0.5f)
            .setLoopOnce()
            .setLoopPingPong()
            .setEaseOutCirc();

        StartCoroutine(DelayedRecycle());
    }

    private IEnumerator DelayedRecycle()
    {
        // CoinArriving fires at 85% of the flight and CoinArrived at its end, just before the coin
        // is recycled.
        yield return new WaitForSeconds(_flyTime * 0.85f);
        MonoSingleton<GroundChest>.instance.CoinArriving();
        yield return new WaitForSeconds(_flyTime * 0.15f);
        MonoSingleton<GroundChest>.instance.CoinArrived();
        Recycle();
    }
}
