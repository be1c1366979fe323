/*
 * Flashes by jumping to full size and shrinking to zero on an ease-in curve; Awake starts it
 * hidden, and Play cancels any shrink in progress.
 */
using UnityEngine;

public class LightTransient : MonoBehaviour
{
    [SerializeField] private float _size = 1f;
    [SerializeField] private float _duration = 0.05f;

    private void Awake()
    {
        transform.localScale = Vector3.zero;
    }

    public void Play()
    {
        LeanTween.cancel(gameObject);
        transform.localScale = Vector3.one * _size;
        LeanTween.scale(gameObject, Vector3.zero, _duration).setEaseInCubic();
    }
}
