/*
 * A pooled health bar that follows a Damageable on screen. Binding sizes the bar from the target's
 * starting life and subscribes to its damage, heal and hard-set events. Those events update the
 * fill ratio, and a hard set also resizes the bar. Reset removes the same three handlers from the
 * bound object.
 */
using Assets.Scripts.UI;
using Assets.Scripts.UI.Merge;
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : BindableFollowWorldObjectUiItem<HealthBar, Damageable>
{
    [SerializeField]
    private Image _fillImage;

    [SerializeField]
    private float _minBarWidth = 15;

    [SerializeField]
    private float _maxBarWidth = 150;

    [SerializeField]
    private float _healthPerWidthUnit = 5;

    /// <summary>
    /// Height cached from the RectTransform on first use. A zero value counts as not cached, so a
    /// zero height is read again on each use.
    /// </summary>
    private float _y;
    private float Y { get
        {
            if (_y == 0) {
                _y = GetComponent<RectTransform>().sizeDelta.y;
            }
            return _y;
         }
     }

    protected override void BindInternal(Damageable toBind)
    {
        Init(toBind);

        toBind.Damaged += RefreshHealthBarDisplay;
        toBind.Healed += RefreshHealthBarDisplay;
        // A hard set runs Init again, so the bar width follows the new starting life.
        toBind.HardSet += OnHardSet;
    }

    private void Init(Damageable toBind)
    {
        SetLifeRatio(toBind);
        var rT = GetComponent<RectTransform>();
        GetComponent<CanvasFollowWorldObject>().SetCamera(MergeUiTouchController.instance.Camera);
        rT.localScale = Vector3.one;
        // Width is StartingLife / 5 clamped to 15..150. For example, 500 life gives 100, 50 gives
        // 10 which is raised to 15, and 1000 gives 200 which is cut to 150.
        rT.sizeDelta = new Vector2(Mathf.Clamp(toBind.StartingLife / _healthPerWidthUnit, _minBarWidth, _maxBarWidth), Y);
    }

    private void OnHardSet(Damageable damageable)
    {
        Init(damageable);
    }

    private void RefreshHealthBarDisplay(Damageable damageable, float f)
    {
        SetLifeRatio(damageable);
    }

    private void SetLifeRatio(Damageable damageable)
    {
        _fillImage.fillAmount = damageable.LifeRatio;
    }

    /// <summary>
    /// Removes the handlers added in BindInternal so a recycled bar stops reacting to its old
    /// target.
    /// </summary>
    protected override void ResetObjectInternal()
    {
        BoundObject.Damaged -= RefreshHealthBarDisplay;
        BoundObject.Healed -= RefreshHealthBarDisplay;
        BoundObject.HardSet -= OnHardSet;
    }
}
