/*
 * Stretches a RectTransform's width to show progress: Awake records the starting width as full,
 * and SetFill scales it, so 0.25 on a 200-wide bar gives 50.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Merge
{
    public class ProgressBarStretch : MonoBehaviour
    {
        private RectTransform _rectTransform;
        private float _fullWidth;

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _fullWidth = _rectTransform.sizeDelta.x;
        }

        public void SetFill(float value)
        {
            _rectTransform.sizeDelta = new Vector2(_fullWidth * Mathf.Clamp01(value), _rectTransform.sizeDelta.y);
        }
    }
}
