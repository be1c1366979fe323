using UnityEngine;

public class ScaleAppearance : MonoBehaviour
{
    [SerializeField]
    private float _duration = 0.33f;

    [SerializeField]
    private bool _easeBack = true;

    private Vector3 baseScale;
    [SerializeField]
    private bool _ignoreTimeScale;

    void Awake()
    {
        baseScale = transform.localScale;
    }

    /// <summary>
    /// Every enable grows the object from zero up to its resting scale, taken before the first enable.
    /// </summary>
    private void OnEnable()
    {
        transform.localScale = Vector3.zero;
        var easeType = _easeBack ? LeanTweenType.easeOutBack : LeanTweenType.easeOutExpo;
        LeanTween.scale(gameObject, baseScale, _duration)
            .setEase(easeType)
            .setIgnoreTimeScale(_ignoreTimeScale);
    }
}
