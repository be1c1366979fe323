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

    void Start()
    {
    }

    /// <summary>
    /// Every enable grows the object from zero up to the scale it had at that moment.
    /// </summary>
    private void OnEnable()
    {
        // Being disabled in the middle of a tween could store a smaller scale than intended.
        baseScale = transform.localScale;

        transform.localScale = Vector3.zero;
        var easeType = _easeBack ? LeanTweenType.easeOutBack : LeanTweenType.easeOutExpo;
        LeanTween.scale(gameObject, baseScale, _duration)
            .setEase(easeType)
            .setIgnoreTimeScale(_ignoreTimeScale);
    }
}
