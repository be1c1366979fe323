/*
 * On each enable, asks the Shakeable singleton, when one exists, to shake with the serialized
 * force.
 */
using Assets.Game.Scripts.Gameplay;
using UnityEngine;
public class ShakeTrigger : MonoBehaviour
{
    [SerializeField]
    private float _force = 0.2f;

    private void OnEnable()
    {
        if (Shakeable.instance != null)
        {
            Shakeable.instance.Shake(_force);
        }
    }
}
