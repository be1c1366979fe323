/*
 * Pins a UI element over a world target in each LateUpdate. The main camera projects the target to
 * the screen, the offset shifts it in pixels, and the UI camera maps the point back into world
 * space.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class CanvasFollowWorldObject : MonoBehaviour
    {
        private Camera _uiCamera;
        private Transform _target;
        private Vector2 _offset;

        public void SetCamera(Camera uiCamera)
        {
            _uiCamera = uiCamera;
        }

        public void SetTarget(Transform target, Vector2 offset)
        {
            _target = target;
            _offset = offset;
        }

        private void LateUpdate()
        {
            // Nothing moves until both SetTarget and SetCamera have supplied values.
            if (_target == null || _uiCamera == null)
                return;

            Vector3 screenPoint = Camera.main.WorldToScreenPoint(_target.position) + (Vector3)_offset;
            screenPoint.z = -_uiCamera.transform.position.z;
            transform.position = _uiCamera.ScreenToWorldPoint(screenPoint);
        }
    }
}
