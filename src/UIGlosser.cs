/*
 * Flashes an image overlay: Gloss fades its alpha from 0 up to the maximum, and GenericAnimations
 * then fades it back to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGlosser : MonoBehaviour
{
    [SerializeField] private float _maxAlpha = 0.6f;
    [SerializeField] private float _fadeTime = 0.2f;

    private Image _image;

    private void Awake()
    {
        _image = GetComponent<Image>();
        // This keeps the overlay from catching clicks meant for what lies beneath it.
        _image.raycastTarget = false;
        SetAlpha(0);
    }

    public void Gloss()
    {
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, 0f, _maxAlpha, _fadeTime)
            .setOnUpdate(SetAlpha)
            .setOnComplete(() => GenericAnimations.FadeUIImage(_image, 0f, _fadeTime));
    }

    private void SetAlpha(float alpha)
    {
        Color color = _image.color;
        color.a = alpha;
        _image.color = color;
    }
}
