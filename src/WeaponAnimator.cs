/*
 * Plays a firing effect on a weapon model. Each Shoot kicks the target transform back along local
 * Z, squashes and stretches it, optionally rotates it, tweens it back and flashes a light. The
 * rest position is captured in Start, and each shot cancels the previous shot's tweens first.
 */
using UnityEngine;

public class WeaponAnimator : MonoBehaviour
{
    [SerializeField] private float _movementZ = 2;
    [SerializeField] private float _movementReturnTime = .2f;
    [SerializeField] private float _squeeziness = 0.5f;

    private Vector3 _originalPos;

    [SerializeField] private Transform _squeezeTransform;

    [SerializeField] private LightTransient _lightFX;

    [SerializeField] private int _degreesPerShot;

    void Start()
    {
        _originalPos = _squeezeTransform.localPosition;
    }

    private void Update()
    {
        
    }

    public void Shoot()
    {
        if(_squeezeTransform == null)
            return;
        
        // Cancelling stops the previous shot's tweens so rapid fire restarts from a fresh kick
        // instead of stacking tweens.
        LeanTween.cancel(_squeezeTransform.gameObject);

        // Recoil distance is divided by the parent's world scale so the visible kick is the same for
        // any scale.
        _squeezeTransform.transform.localPosition = (_originalPos + Vector3.back * _movementZ / _squeezeTransform.parent.lossyScale.x);
        // Returns over 1.2 × the return time with ease-out-back, which overshoots slightly before
        // settling.
        LeanTween.moveLocalZ(_squeezeTransform.gameObject, _originalPos.z, _movementReturnTime * 1.2f).setEaseOutBack();

        if (_squeeziness > 0)
        {
            // Squeezes X and Z by the amount and stretches Y by twice as much; 0.5 gives scale
            // (0.5, 2, 0.5), which the tween eases back to (1, 1, 1).
            _squeezeTransform.transform.localScale = new Vector3(1f - _squeeziness, 1.0f + _squeeziness * 2, 1f - _squeeziness);
            LeanTween.value(_squeezeTransform.gameObject, _squeeziness, 0, _movementReturnTime * 1.1f).setOnUpdate((float val) => _squeezeTransform.localScale = new Vector3(1f - val,1.0f + val*2,  1f - val)).setEaseInOutCubic();
        }

        if (_degreesPerShot != 0)
        {
            // Starts from the current world Z angle, and no tween returns the rotation, so each
            // shot turns the weapon a further _degreesPerShot.
            LeanTween.rotateZ(_squeezeTransform.gameObject, _squeezeTransform.transform.rotation.eulerAngles.z + _degreesPerShot, _movementReturnTime).setEaseOutBack();
        }

        _lightFX.Play();
    }
}
