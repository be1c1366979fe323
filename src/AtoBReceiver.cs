/*
 * Exposes the most recently awoken receiver and its two Bezier point inputs through a static
 * instance.
 */
using UnityEngine;
using JellyTechArt.AtoB;

public class AtoBReceiver : MonoBehaviour
{
    public static AtoBReceiver instance;
    public BesierPointInput CoinsInput;
    public BesierPointInput StarsInput;

    private void Awake()
    {
        instance = this;
    }
}
